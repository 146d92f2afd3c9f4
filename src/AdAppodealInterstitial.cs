/*
 * Shows interstitial ads. Show subscribes to the event manager's interstitial clicked, shown and
 * closed streams and logs each one to analytics with the placement. It forwards shown and closed
 * to the base, so onShown and onClosed fire. Closing disposes all three subscriptions.
 */
using AppodealAds.Unity.Api;
using Project.Template;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class AdAppodealInterstitial : AdAppodealBase
{
    protected override void Init()
    {
    }

    protected override List<System.IDisposable> Subscribe()
    {
        if (Initializer.Debug)
            gameObject.Log("Appodeal. Interstitial Subscribe");
        return new List<System.IDisposable>()
        {
            Singleton<AppodealEventManager>.Instance.OnInterstitialClicked.Subscribe((x) =>{
                SuperAnalytics.AnalyticsLogAd("interstitial_clicked", placement);
            }),
            Singleton<AppodealEventManager>.Instance.OnInterstitialShown.Subscribe((x) =>{ 
                SuperAnalytics.AnalyticsLogAd("interstitial_shown", placement);
                OnShow();
            }),
            Singleton<AppodealEventManager>.Instance.OnInterstitialClosed.Subscribe( (x) => {
                SuperAnalytics.AnalyticsLogAd("interstitial_closed", placement);
                OnAdClosed();
            })
        };
    }

    protected override void Unsubscribe()
    {
        // Debug logging only. The base method disposes and clears the subscription list.
        if (Initializer.Debug)
            gameObject.Log("Appodeal. Interstitial Unsubscribe");
        base.Unsubscribe();
    }

    protected override int GetAdType()
    {
        return Appodeal.INTERSTITIAL;
    }
}
