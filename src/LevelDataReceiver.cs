/*
 * Sets up the level-select scene in Awake from a LevelDataTransfer left by the previous level. It
 * enables the matching chapter and centres the camera rails and the chapter's drag target on that
 * level's object. It triggers first-completion behaviour and passes the data to the quest manager.
 * With no transfer object it raises onClearLaunch instead. When this component is destroyed, it
 * destroys the transfer object.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.Events;
using HeavyDutyInspector;

public class LevelDataReceiver : MonoBehaviour
{
    public UnityEvent onData;

    public UnityEvent onClearLaunch;
    
    public CameraRails cameraRails;
    
    public QuestManager questManager;

    public GameObject chapter1;
    public GameObject chapter2;
    public GameObject chapter3;

    public GameObject targetChapter1;
    public GameObject targetChapter2;
    public GameObject targetChapter3;

    [ReorderableArray]
    public Transform[] chaptersRoots;
    
    /// <summary>
    /// Holds the transfer object found in Awake, and is null on a clean launch.
    /// </summary>
    private LevelDataTransfer data;

    private void Awake()
    {
        data = FindObjectOfType<LevelDataTransfer>();
        
        if (data != null)
        {
            onData?.Invoke();
            
            var levelTransform = FindLevel(data.levelName);

            // The three chapter checks are independent ifs, so a name matched by more than one
            // chapter would run more than one block.
            if (ChapterUtils.IsLevelFromChapter(data.levelName, LeaderboardId.Chapter1))
            {
                chapter1.SetActive(true);
                
                cameraRails.SetChapter1();
                // The offset is computed before the target is moved. For example, with the level
                // at x=12 and the target at x=2, AdditionalOffset becomes (10,0,0) and the target
                // then moves to x=12.
                targetChapter1.GetComponent<TouchKitMover>().AdditionalOffset = new Vector3(levelTransform.position.x - targetChapter1.transform.position.x, 0, 0);
                targetChapter1.transform.position = new Vector3(levelTransform.position.x, targetChapter1.transform.position.y, targetChapter1.transform.position.z);
                // Only x changes for the rails and the target, and y and z are kept.
                cameraRails.transform.position = new Vector3(levelTransform.position.x, cameraRails.transform.position.y, cameraRails.transform.position.z);
            }
            
            if (ChapterUtils.IsLevelFromChapter(data.levelName, LeaderboardId.Chapter2))
            {
                chapter2.SetActive(true);
                
                cameraRails.SetChapter2();
                targetChapter2.GetComponent<TouchKitMover>().AdditionalOffset = new Vector3(levelTransform.position.x - targetChapter2.transform.position.x, 0, 0);
                targetChapter2.transform.position = new Vector3(levelTransform.position.x, targetChapter2.transform.position.y, targetChapter2.transform.position.z);
                cameraRails.transform.position = new Vector3(levelTransform.position.x, cameraRails.transform.position.y, cameraRails.transform.position.z);
            }
            
            if (ChapterUtils.IsLevelFromChapter(data.levelName, LeaderboardId.Chapter3))
            {
                chapter3.SetActive(true);
                
                cameraRails.SetChapter3();
                targetChapter3.GetComponent<TouchKitMover>().AdditionalOffset = new Vector3(levelTransform.position.x - targetChapter3.transform.position.x, 0, 0);
                targetChapter3.transform.position = new Vector3(levelTransform.position.x, targetChapter3.transform.position.y, targetChapter3.transform.position.z);
                cameraRails.transform.position = new Vector3(levelTransform.position.x, cameraRails.transform.position.y, cameraRails.transform.position.z);
            }
            
            ProCamera2D.Instance.CenterTargetOnStart = true;

            var progress = ProgressSaver.Load(data.levelName);

            // Levels completed fewer than two times get Level.FirstCompletion on the level's own
            // object.
            if (progress.countOfCompletion < 2)
            {
                var level = levelTransform.GetComponent<Level>();
                level.FirstCompletion();
            }
            
            if (questManager != null)
            {
                questManager.CheckLevelData(data);
            }
        }
        else
        {
            onClearLaunch?.Invoke();
        }
    }

    /// <summary>
    /// Searches only the direct children of each root in array order, and returns the first child
    /// whose name equals levelName, or null if none does.
    /// </summary>
    private Transform FindLevel(string levelName)
    {
        foreach (Transform chapterRoot in chaptersRoots)
        {
            foreach (Transform transform in chapterRoot)
            {
                if (transform.gameObject.name == levelName)
                {
                    return transform;
                }
            }
        }

        return null;
    }

    private void OnDestroy()
    {
        // Destroying the transfer here keeps a later scene load from finding stale level data.
        if (data != null)
        {
            data.Destroy();
        }
    }
}
