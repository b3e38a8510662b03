/*
 * Plays the end-of-level animation after the scene's Goal reports a solved puzzle, then shows the
 * next-level button. That button loads the following build index or, from index 3 on, is disabled
 * because that is the last level.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelEnd : MonoBehaviour
{
    public GameObject nextButtonCanvas;
    [SerializeField]
    private Transform star;
    public float scaleSpeed = 5f;
    public float delayTime = 2f;


    public void Start()
    {
        var goal = FindObjectOfType<Goal>();
        goal.OnPuzzleSolved += LevelEnd_OnPuzzleSolved;

        // Build index 3 is treated as the last level, so its next button is disabled from the
        // start.
        if(SceneManager.GetActiveScene().buildIndex >= 3)
        {
            nextButtonCanvas.gameObject.transform.FindChild("NextButton").GetComponent<Button>().interactable = false;
            nextButtonCanvas.gameObject.transform.FindChild("NextButton").GetComponent<UnityEngine.UI.Text>().text = "FINITO!"; 
        }
    }

    private void LevelEnd_OnPuzzleSolved(Goal goal)
    {
        StartCoroutine(LevelEndRoutine());
    }

    public IEnumerator LevelEndRoutine()
    {
        yield return new WaitForSeconds(delayTime);
        float time = 3;
        // For about three seconds after the delay, the star is held at z 15 and grows by
        // scaleSpeed per second; with scaleSpeed 5, that is about 15 units per axis.
        while (time >= 0.0f)
        {
            star.position = new Vector3(star.position.x , star.position.y , 15.0f);
            time -= Time.deltaTime;
            star.localScale += Vector3.one * Time.deltaTime * scaleSpeed;
            yield return null;
        }
        nextButtonCanvas.SetActive(true);
    }

    public void OnNextLevelButtonPressed()
    {
        Debug.Log("scene count  " + SceneManager.sceneCount + " build index " + SceneManager.GetActiveScene().buildIndex);
        if (SceneManager.GetActiveScene().buildIndex < 3)
        {
            SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex + 1);
        }
        else
        {
            nextButtonCanvas.gameObject.transform.FindChild("NextButton").GetComponent<Button>().interactable = false;
            nextButtonCanvas.gameObject.transform.FindChild("NextButton").GetComponent<UnityEngine.UI.Text>().text = "FINITO!";
        }
    }
}
