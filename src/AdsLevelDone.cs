/*
 * Decides which ad, if any, to show when a level ends, using per-scene settings from a cached
 * remote config. Show picks the entry at adTypeOffset in the level's adTypes and shows the
 * matching child ad. When that ad fails, the failure listener advances the offset and calls Show
 * again. When nothing more can be shown, or when the chosen ad closes, onComplete is raised. A
 * finished rewarded video switches the show rule to the after-reward variant.
 */
using UnityEngine;
using Project.Template;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UniRx;
using Firebase.RemoteConfig;

public class AdsLevelDone : MonoBehaviour
{
    public UnityEvent onComplete;
    RemoteConfigAdsLevelDone remoteConfig;
    AdAppodealInterstitial interstitial;
    AdAppodealNonSkippableVideo nonSkippableVideo;
    AdAppodealRewardedVideo rewardedVideo;
    bool rewardedVideoCompleted = false;

    /// <summary>
    /// Index into the level's adTypes. It only grows, by one for each failed show.
    /// </summary>
    int adTypeOffset = 0;

    void Awake()
    {
        remoteConfig = (new RemoteConfigAdsLevelDone().LoadCached().Synchronize()) as RemoteConfigAdsLevelDone;
        rewardedVideo = GetComponentInChildren<AdAppodealRewardedVideo>();
        if (rewardedVideo == null)
            gameObject.LogError(typeof(AdAppodealRewardedVideo).Name+ " has to be a child of " + typeof(AdsLevelDone).Name);
        FirebaseInit.InitRemoteConfig();
        // The remote reward amount replaces the component default, and the label is refreshed
        // right after.
        rewardedVideo.rewardCoins = (int) FirebaseRemoteConfig.GetValue(MonetizationConfigs.REWARDED_VIDEO_COINS_REWARD).LongValue;
        rewardedVideo.ResetCallToActionText();
        interstitial = GetComponentInChildren<AdAppodealInterstitial>();
        nonSkippableVideo = GetComponentInChildren<AdAppodealNonSkippableVideo>();
        // Fallback chain. Example: with adTypes [Interstitial, NonSkippableVideo] and no
        // interstitial loaded, the offset becomes 1 and the video is tried if nextOnFailure
        // allows. If that also fails, the offset reaches 2, hasNextAdType is false and onComplete
        // runs.
        UnityAction onShowFailed = () =>
        {
            adTypeOffset++;
            Show();
        };
        interstitial.onShowFailed.AddListener(onShowFailed);
        nonSkippableVideo.onShowFailed.AddListener(onShowFailed);

        UnityAction onClosed = () =>
        {
            if (onComplete != null) onComplete.Invoke();
        };
        interstitial.onClosed.AddListener(onClosed);
        nonSkippableVideo.onClosed.AddListener(onClosed);

        // Once the rewarded video finishes, later Show calls use IsNeedToShowAfterReward instead
        // of IsNeedToShow.
        MainThreadDispatcher.Send((x) =>
        {
            if (rewardedVideo)
            {
                rewardedVideo.onFinished.AddListener(() =>
                {
                    rewardedVideoCompleted = true;
                });
            }
        }, null);
    }

    public void Show()
    {
        var levelAds = remoteConfig.Level(SceneManager.GetActiveScene().name);
        if(levelAds != null)
        {
            var showAfterReward = rewardedVideoCompleted ? levelAds.IsNeedToShowAfterReward() : levelAds.IsNeedToShow();
            // Users who have made a purchase do not get these ads.
            var noPurchases = !Purchase.IsUserPurchaser();
            var hasNextAdType = adTypeOffset < levelAds.adTypes.Length;
            // The first attempt needs no extra permission. Retries after a failure need
            // nextOnFailure.
            var onFailNextAd = adTypeOffset > 0 ? levelAds.nextOnFailure : true;
            var readyToShow = showAfterReward && noPurchases && hasNextAdType && onFailNextAd;

            if (Initializer.Debug)
            {
                Debug.Log("LevelDone ads: rewardedVideoCompleted " + rewardedVideoCompleted);
                Debug.Log("LevelDone ads: levelAds.IsNeedToShowAfterReward() " + levelAds.IsNeedToShowAfterReward());
                Debug.Log("LevelDone ads: levelAds.IsNeedToShow() " + levelAds.IsNeedToShow());
                Debug.Log("LevelDone ads: readyToShow " + readyToShow);
            }

            if (readyToShow)
            {
                var next = levelAds.adTypes[adTypeOffset];
                if(next == RemoteEntityLevelAds.AdType.Interstitial)
                {
                    if (Initializer.Debug)
                        gameObject.Log("Appodeal. Level Done ads showing: Interstitial");
                    interstitial.Show();
                }
                if (next == RemoteEntityLevelAds.AdType.NonSkippableVideo)
                {
                    if (Initializer.Debug)
                        gameObject.Log("Appodeal. Level Done ads showing: NonSkippableVideo");
                    nonSkippableVideo.Show();
                }
                return;
            }
        }

        // Reached when the scene has no entry or any condition fails, so the caller continues
        // without an ad.
        if (onComplete != null) onComplete.Invoke();
    }

    void OnDestroy()
    {
        // RemoveAllListeners clears every runtime listener on these events, including any added by
        // other components, not only those added in Awake.
        interstitial.onShowFailed.RemoveAllListeners();
        nonSkippableVideo.onShowFailed.RemoveAllListeners();
        interstitial.onClosed.RemoveAllListeners();
        nonSkippableVideo.onClosed.RemoveAllListeners();
        rewardedVideo.onFinished.RemoveAllListeners();
    }
}
