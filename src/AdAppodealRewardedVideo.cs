/*
 * Rewarded video component. Init writes the reward amount into the call-to-action label, and Show
 * subscribes to the shown, closed and finished streams. Finishing credits rewardCoins to the
 * Wallet, fills the optional receive label with the localized received-coins text, and then raises
 * onFinished. Closing logs to analytics and raises onClosed.
 */
using AppodealAds.Unity.Api;
using I2.Loc;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Project.Template;

public class AdAppodealRewardedVideo : AdAppodealVideoBase
{
    public Text receiveText;
    public Text callToActionText;
    /// <summary>
    /// Default reward. AdsLevelDone and DailyRewardActor overwrite it from remote config. The
    /// call-to-action label shows a new value only after ResetCallToActionText runs again.
    /// </summary>
    public int rewardCoins = 200;

    protected override void Init()
    {
        ResetCallToActionText();
    }

    protected override List<System.IDisposable> Subscribe()
    {
        if (Initializer.Debug)
            gameObject.Log("Appodeal. RewardedVideo Subscribe");
        return new List<System.IDisposable>()
        {
            Singleton<AppodealEventManager>.Instance.OnRewardedVideoShown.Subscribe((x) => {
                OnShow();
            }),

            Singleton<AppodealEventManager>.Instance.OnRewardedVideoClosed.Subscribe((x) => {
                SuperAnalytics.AnalyticsLogAd("video_ad_closed", placement);
                OnAdClosed();
            }),

            Singleton<AppodealEventManager>.Instance.OnRewardedVideoFinished.Subscribe((x)=>{
                SuperAnalytics.AnalyticsLogAd("video_ad_rewarded", placement);
                Wallet.AddCoins(rewardCoins);
                // The localized term is used as a format string and receives the coin count as its
                // single argument.
                if(receiveText) receiveText.text = string.Format(LocalizationManager.GetTermTranslation("UI_DIALOG_RECEIVED_COINS"), rewardCoins);
                OnAdFinished();
            })
        };
    }

    protected override void Unsubscribe()
    {
        if (Initializer.Debug)
            gameObject.Log("Appodeal. RewardedVideo Unsubscribe");
        base.Unsubscribe();
    }

    public void ResetCallToActionText()
    {
        // Example: with rewardCoins set to 200, the label reads "+ 200".
        if(callToActionText) callToActionText.text = "+ " + rewardCoins;
    }

    protected override int GetAdType()
    {
        return Appodeal.NON_SKIPPABLE_VIDEO;
    }
}
