/*
 * Drives one level node on the map. On Awake it validates itself, then Execute fills in the name
 * texts, the stars and the coin-multiplier badge. Execute then picks one state: locked by the
 * previous level, time-locked with a countdown that ticks each second, or available. Completion is
 * read through ProgressSaver, and finished levels colour the point objects under their PathFrom
 * children. When FirstCompletion is flagged, those points grow in one by one, and each next level
 * of the BezierCurve plays its unlocking animation after them.
 */
using System;
using DG.Tweening;
using Project.Template;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Level : MonoBehaviour
{
    [Space] public Text levelName;
    public TextMesh levelNameMesh;
    
    [Space]
    public SpriteRenderer avatar;

    public Transform mainStars;

    public Transform mainLocker;

    [Space]
    public SpriteRenderer lockerIcon;

    public Text levelLockTimer;

    [Space]
    public HorizontalLayoutGroup coinsMultiplierLayout;
    public Text coinsMultiplier;
    public Image coinsMultiplierIcon;

    [Space]
    public Dialog boostsDialog;
    public SceneChangeTrigger boostsSceneChanger;

    [Space]
    public Level previousLevel;

    public StarShower[] stars;

    public UnityEvent onAvailable;

    public UnityEvent onLock;

    public UnityEvent onTimeLock;

    public UnityEvent onUnlock;

    private DateTime unlockTime;

    private bool wasLocked;

    private bool executed;

    private bool isFirstCompletion;

    void Awake()
    {
        string levelName = gameObject.name;

        ValidateUtils.Validate(gameObject, levelName);

        Execute();
    }

    protected void Execute()
    {

        // Lets FirstCompletion know whether Execute has already run.
        executed = true;

        string levelName = gameObject.name;
        unlockTime = LevelLocker.GetUnlockTime(levelName);
        // Starting state for the lock-to-unlock check in UpdateTimer.
        wasLocked = IsLevelTimeLocked();

        foreach (StarShower star in stars)
        {
            star.levelName = levelName;
            star.enabled = true;
            star.Refresh();
        }

        float multiplier = Levels.BonusLevelCoinsMultiplier(levelName);
        bool hasMultiplier = multiplier > 1;

        // A multiplier of 2 shows "x2"; a value of 1 or less hides the text, the icon and the
        // layout.
        coinsMultiplier.text = multiplier > 1 ? $"x{multiplier}" : string.Empty;
        coinsMultiplier.gameObject.SetActive(hasMultiplier);
        coinsMultiplierIcon.gameObject.SetActive(hasMultiplier);
        coinsMultiplierLayout.gameObject.SetActive(hasMultiplier);

        if (this.levelName != null)
        {
            this.levelName.text = levelName;
        }

        if (levelNameMesh != null)
        {
            levelNameMesh.text = levelName;
        }

        {
            var changeTrigger = GetComponent<SceneChangeTrigger>();

            if (changeTrigger != null)
            {
                changeTrigger.sceneName = levelName;
            }
        }

        if (previousLevel != null && !previousLevel.IsDone())
        {
            lockerIcon.gameObject.SetActive(true);
            onLock?.Invoke();
        }
        else if (IsLevelTimeLocked())
        {
            lockerIcon.gameObject.SetActive(true);

            onTimeLock?.Invoke();

            // Ticks every second, and AddTo ends the subscription with this object. The direct
            // UpdateTimer(0) call shows the text without waiting one second.
            Observable.Interval(TimeSpan.FromSeconds(1)).Subscribe(UpdateTimer).AddTo(gameObject);

            UpdateTimer(0);
        }
        else
        {
            lockerIcon.gameObject.SetActive(false);
            onAvailable?.Invoke();

            if (isFirstCompletion)
            {
                // Deferred through Invoke rather than called inside Execute.
                Invoke("ExecuteFirstCompletion", 0.0001f);
            }
        }

        // Points under PathFrom children are white when this level is done and gray otherwise.
        SetPointsColor(IsDone() ? LevelPointPathiTween.PATH_ENABLED_COLOR : LevelPointPathiTween.PATH_DISABLED_COLOR);
    }

    private void SetPointsColor(Color color)
    {
        foreach (Transform child in transform)
        {
            if (child.gameObject.name == "PathFrom")
            {
                foreach (Transform grandchild in child)
                {
                    grandchild.GetComponentInChildren<SpriteRenderer>().color = color;
                }
            }
        }
    }

    public void Open()
    {
        if (boostsDialog != null)
        {
            string levelName = gameObject.name;

            if (boostsSceneChanger != null)
            {
                boostsSceneChanger.sceneName = levelName;
            }
            
            boostsDialog.Open();
        }
        else
        {
            var chageTrigger = GetComponent<SceneChangeTrigger>();

            if (chageTrigger != null)
            {
                chageTrigger.Enter();
            }
            else
            {
                string error = "Can't open scene no assigned SceneChangeTrigger";
                
                gameObject.LogError(error);
                SuperAnalytics.AnalyticsLogError(gameObject, error);
            }
        }
    }

    /// <summary>
    /// Pairs PathFrom children with curve.next by child order, so the children must be in the same
    /// order as next. Each point's delay is 0.2 s more than the one before: with 5 points the last
    /// starts at 1.0 s, and the next level's unlocking waits for that total.
    /// </summary>
    private void ExecuteFirstCompletion()
    {
        var curve = GetComponent<BezierCurve>();

        int nextIndex = 0;

        foreach (Transform child in transform)
        {
            if (child.gameObject.name == "PathFrom")
            {
                float pointsDuration = 0;

                foreach (Transform grandchild in child)
                {
                    var pointAnimation = grandchild.gameObject.AddComponent<LevelPointPathiTween>();
                    pointAnimation.delay = pointsDuration += 0.2f;
                }

                if (curve != null
                    && curve.next != null && curve.next.Length > nextIndex)
                {
                    var next = curve.next[nextIndex].GetComponent<Level>();

                    if (next != null)
                    {
                        next.AnimateUnlocking(pointsDuration);
                    }
                }

                nextIndex++;
            }
        }
    }

    /// <summary>
    /// Starts from a set state: transparent avatar, visible lock and zero-scale stars. After delay,
    /// three joined tweens run together: the avatar fades in over 1 s, the lock icon shrinks over
    /// 0.8 s and then the main lock is hidden, and the stars scale to 1 with overshoot.
    /// </summary>
    private void AnimateUnlocking(float delay)
    {
        avatar.gameObject.SetActive(true);

        var avatarColor = avatar.color;
        avatarColor.a = 0;

        avatar.color = avatarColor;

        mainLocker.gameObject.SetActive(true);
        lockerIcon.gameObject.SetActive(true);

        mainStars.gameObject.SetActive(true);
        mainStars.transform.localScale = Vector3.zero;

        const float duration = 1;
        const float durationPercentToChangePicture = 0.8f;

        var sequence = DOTween.Sequence().SetDelay(delay);

        sequence.Append(avatar.DOFade(1, duration).OnPlay(() =>
        {
            avatar.gameObject.SetActive(true);
        }));

        sequence.Join(lockerIcon.transform.DOScale(0, duration * durationPercentToChangePicture)
            .SetEase(Ease.OutQuad)
            .OnPlay(() =>
            {
                mainLocker.gameObject.SetActive(true);
                lockerIcon.gameObject.SetActive(true);
            })
            .OnComplete(() =>
            {
                mainLocker.gameObject.SetActive(false);
            }));

        sequence.Join(mainStars.DOScale(1f, duration)
            .SetEase(Ease.OutBack)
            .OnPlay(() =>
            {
                mainStars.gameObject.SetActive(true);
            }));

        sequence.Play();
    }

    /// <summary>
    /// Plays at once if Execute has already run; otherwise the next Execute picks up the flag.
    /// </summary>
    public void FirstCompletion()
    {
        isFirstCompletion = true;

        if (executed)
        {
            ExecuteFirstCompletion();
        }
    }

    private bool IsLevelTimeLocked()
    {
        // Compares against local time.
        return unlockTime > DateTime.Now;
    }

    /// <summary>
    /// Acts only when levelLockTimer is assigned, and ignores period. wasLocked holds the previous
    /// tick's state, so onUnlock fires once, on the tick when the lock runs out.
    /// </summary>
    private void UpdateTimer(long period)
    {
        if (levelLockTimer != null)
        {
            if (IsLevelTimeLocked())
            {
                lockerIcon.gameObject.SetActive(true);
                levelLockTimer.gameObject.SetActive(true);

                var timeLeft = unlockTime - DateTime.Now;
                levelLockTimer.text = TextUtils.BonuesLevelLockTimer(timeLeft);
            }
            else if (wasLocked)
            {
                lockerIcon.gameObject.SetActive(false);
                levelLockTimer.gameObject.SetActive(false);

                onUnlock?.Invoke();
            }

            wasLocked = IsLevelTimeLocked();
        }
    }

    public bool IsDone()
    {
        return ProgressSaver.Load(gameObject.name).Done();
    }
}
