/*
 * Boots the app once and persists across scenes. Its Start runs setup in order: it detaches
 * children, keeps itself alive across loads, bumps a PlayerPrefs launch counter, and sets up
 * remote config, audio, Facebook and purchases. Last, it migrates saved progress from "God" to
 * "Chicken". Update then fires a first-time or repeat UnityEvent every loadNextSceneAfterStart
 * seconds.
 */
using System;
using Facebook.MiniJSON;
using HeavyDutyInspector;
using Project.Template;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Facebook.Unity;
using InitDelegate = Facebook.Unity.InitDelegate;

public class Initializer : SuperAnalytics
{
    public static bool Debug
    {
        get { return false; }
    }

    public const string COUNT_OF_GAME_STARTED = "START_COUNT";

    public const string SHOWEN_TRAILER = "SHOWEN_TRAILER";

    public UnityEngine.Events.UnityEvent first;
    public UnityEngine.Events.UnityEvent other;

    public AudioMixer audioMixer;
    
    public float loadNextSceneAfterStart = 7;

    private float startTime;

    private int startCount;

    public static Initializer Instance { get; private set; }

    protected override void Start()
    {
        Instance = this;

        // Runs before DontDestroyOnLoad so the child objects stay in the scene instead of
        // surviving with this object.
        ClearChildren();
            
        DontDestroyOnLoad(gameObject);
        base.Start();

        startTime = Time.time;
        // Read before OnMoreTimeGameStarted increments the counter, so it holds the count from
        // previous launches.
        startCount = CountOfGameStarted();
        
        FirebaseInit.InitRemoteConfig();

        InitAudioSettings();
        OnMoreTimeGameStarted();
        ActivateFB();
        
        UM_InAppPurchaseManager.Client.Connect();

        Migration();
    }

    private void ClearChildren()
    {
        // Reads index 0 each time because each SetParent call removes that child and lowers
        // childCount.
        while (transform.childCount > 0)
        {
            transform.GetChild(0).SetParent(transform.parent);
        }
    }

    private void InitAudioSettings()
    {
        if (audioMixer != null)
        {
            audioMixer.SetFloat("MusicVolume", SettingsVolumeMusic.Volume());
            audioMixer.SetFloat("EffectsVolume", SettingsVolumeEffects.Volume());
        }
        else
        {
            gameObject.LogError("AudioMixer is null, can't init audio settings");
        }
    }
    
    private void ActivateFB()
    {
        InitFB(FB.ActivateApp);
    }

    /// <summary>
    /// Does nothing in the editor. If the SDK is already initialized, the action runs at once.
    /// Otherwise it runs in the FB.Init callback, and only if initialization succeeded. Exceptions
    /// from the action are passed to AnalyticsError and not rethrown.
    /// </summary>
    public static void InitFB(Action action = null)
    {
        if (Application.isEditor)
        {
            return;
        }
        
        if (FB.IsInitialized)
        {
            try
            {
                action?.Invoke();
            }
            catch (Exception e)
            {
                AnalyticsError(e);
            }
        }
        else
        {
            FB.Init(() =>
            {
                if (FB.IsInitialized)
                {
                    try
                    {
                        action?.Invoke();
                    }
                    catch (Exception e)
                    {
                        AnalyticsError(e);
                    }
                }
            });
        }
    }
    
    /// <summary>
    /// The first call on a fresh install sets the SHOWEN_TRAILER flag to 1 and invokes first. Every
    /// later call, including those in later sessions, invokes other.
    /// </summary>
    public void Check()
    {
        if (PlayerPrefs.GetInt(SHOWEN_TRAILER) == 0)
        {
            PlayerPrefs.SetInt(SHOWEN_TRAILER, 1);
            first.Invoke();
        }
        else
        {
            other.Invoke();
        }
    }

    private void Update()
    {
        if (Time.time - startTime >= loadNextSceneAfterStart)
        {
            // Resets the timer, so Check fires again after each further interval (7 seconds by
            // default), not just once.
            startTime = Time.time;

            Check();
        }
    }

    private void Migration()
    {
        var progress = ProgressSaver.Load("God");

        // Only completed "God" progress is moved. It is saved under the "Chicken" file name, the
        // cache is updated, and then the old file is deleted.
        if (progress.Done())
        {
            progress.sceneName = "Chicken";
            
            var file = ProgressSaver.GetFileName(progress.sceneName);
            FileUtils.SaveFile(file, progress);
            ProgressSaver.UpdateCache(progress);

            FileUtils.DeleteFile(ProgressSaver.GetFileName("God"));
        }
    }
    
    private static void OnMoreTimeGameStarted()
    {
        PlayerPrefs.SetInt(COUNT_OF_GAME_STARTED, CountOfGameStarted() + 1);
    }

    public static int CountOfGameStarted()
    {
        return PlayerPrefs.GetInt(COUNT_OF_GAME_STARTED, 0);
    }
    
    public static bool IsFirstGameStart()
    {
        // On the first launch, Start has already raised the counter to 1, so this returns true. It
        // returns false from the second launch onward.
        return CountOfGameStarted() <= 1;
    }
}
