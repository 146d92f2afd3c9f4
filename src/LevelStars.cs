/*
 * Shows up to three star objects for a scene, chosen by the share of lights caught in its best run
 * against the progress thresholds. The scene is either the active scene or a named one.
 */
using HeavyDutyInspector;
using Project.Template;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelStars : MonoBehaviour
{
    public bool currentScene;

    [HideConditional(true, "currentScene", false)]
    public string sceneName;

    [ReorderableArray]
    public GameObject[] stars;

    public void Show()
    {
        Progress progress;
        
        if (currentScene)
        {
            progress = ProgressSaver.Load(SceneManager.GetActiveScene().name);

        }
        else
        {
            progress = ProgressSaver.Load(sceneName);
        }

        // Only logs the mismatch and then continues to use indices 0 to 2.
        if (stars.Length != 3)
        {
            gameObject.LogError("Is not 3 stars" );
        }

        // A total of zero or less gives 0 and avoids a division. For example, 7 best out of 10
        // gives 0.7, and each star is shown when 0.7 reaches its ratio.
        float percentCounts = progress.totalCountOfLights <= 0 ? 0 : (float)progress.bestCountOfCatchedLights / progress.totalCountOfLights;

        stars[0].SetActive(percentCounts >= Progress.ONE_STAR_RATIO);
        stars[1].SetActive(percentCounts >= Progress.TWO_STAR_RATIO);
        stars[2].SetActive(percentCounts >= Progress.THREE_STAR_RATIO);
    }
}
