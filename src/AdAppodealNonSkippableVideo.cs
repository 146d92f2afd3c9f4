/*
 * Shows non-skippable video ads. Show subscribes to the shown, closed and finished streams and
 * logs each with the placement. It forwards them to OnShow, OnAdClosed and OnAdFinished. A
 * finished event reaches onFinished only while subscribed, which means before a close or a failed
 * show disposes the subscriptions.
 */
using System.Collections.Generic;
using AppodealAds.Unity.Api;
using Project.Template;
using UniRx;

public class AdAppodealNonSkippableVideo : AdAppodealVideoBase
{
    /// <summary>
    /// No setup is needed beyond the base SDK initialization.
    /// </summary>
    protected override void Init() { }

    protected override List<System.IDisposable> Subscribe()
    {
        if (Initializer.Debug)
            gameObject.Log("Appodeal. NonSkippableVideo Subscribe");
        return new List<System.IDisposable>()
        {
            Singleton<AppodealEventManager>.Instance.OnNonSkippableVideoShown.Subscribe((x) =>{
                SuperAnalytics.AnalyticsLogAd("non_skippable_video_shown", placement);
                OnShow();
            }),
            Singleton<AppodealEventManager>.Instance.OnNonSkippableVideoClosed.Subscribe((x) =>{
                SuperAnalytics.AnalyticsLogAd("non_skippable_video_closed", placement);
                OnAdClosed();
            }),
            Singleton<AppodealEventManager>.Instance.OnNonSkippableVideoFinished.Subscribe((x)=>{
                SuperAnalytics.AnalyticsLogAd("non_skippable_video_finished", placement);
                OnAdFinished();
            })
        };
    }

    protected override void Unsubscribe()
    {
        if (Initializer.Debug)
            gameObject.Log("Appodeal. NonSkippableVideo Unsubscribe");
        base.Unsubscribe();
    }

    protected override int GetAdType()
    {
        return Appodeal.NON_SKIPPABLE_VIDEO;
    }
}
