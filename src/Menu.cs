/*
 * Switches from the play screen to level selection, then slides a loading mask across the view
 * before loading the chosen level by build index.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
    [SerializeField]
    private GameObject playButton;
    [SerializeField]
    private GameObject loadingMask;
    [SerializeField]
    private GameObject playButtonScreen;
    [SerializeField]
    private GameObject levelSelectionScreen;

    public void OnPlayButtonPressed()
    {
        levelSelectionScreen.SetActive(true);
        playButtonScreen.SetActive(false);
    }

    /// <summary>
    /// Load respective scene through index 
    /// </summary>
    /// <param name="level"></param>
    public void OnLevelButtonPressed(int level)
    {
        StartCoroutine(SlideLoadingMask(level));
    }

    private IEnumerator SlideLoadingMask(int level)
    {
        float moveTime = 2f;
        // The mask moves right at 10 units per second for about two seconds, roughly 20 units in
        // all, before the scene load begins.
        while (moveTime >= 0.0f)
        {
            moveTime -= Time.deltaTime;
            loadingMask.transform.position = loadingMask.transform.position + Vector3.right * Time.deltaTime * 10;
            yield return null;
        }
        // level is used directly as a build index.
        SceneManager.LoadSceneAsync(level);
        Debug.Log("bitti ne acarsan ac ");
    }
}
