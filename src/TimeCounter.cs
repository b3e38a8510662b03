/*
 * Counts lifeTime down each frame and, once it reaches zero or below, raises OnTimeIsUp a single
 * time, guarded by eventSent.
 */
using UnityEngine;

public class TimeCounter : MonoBehaviour
{
    private bool eventSent;
    public System.Action OnTimeIsUp;

    [SerializeField]
    private float lifeTime = 20;

    private void Update()
    {
        if (lifeTime > 0)
        {
            lifeTime -= Time.deltaTime;
        }
        else if (eventSent == false)
        {
            Debug.Log("time over");
            if (OnTimeIsUp != null)
            {
                OnTimeIsUp();
            }
            eventSent = true;
        }
    }
}
