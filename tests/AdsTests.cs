/*
 * Tests the level-done ad flow. Each test loads a scene and may seed a cached remote-config JSON
 * under the full name of the config type. It then builds an AdsLevelDone with interstitial,
 * non-skippable video and rewarded-video children whose callbacks record their names in events,
 * calls Show and compares the recorded order. The cases are Born's default rule with a 500-coin
 * reward, fallback on load failure governed by nextOnFailure, a downloaded rule choosing only the
 * video, and no ad for a scene without a rule or for a purchaser.
 */
using System.Collections.Generic;
using AppodealAds.Unity.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class AdsTests : GameTest
{
    AdAppodealRewardedVideo rewarded;

    /// <summary>
    /// The cache is written after the scene has loaded and a frame has passed but before the
    /// component is made, under the same key that DownloadedRuleChoosesTheAd later polls.
    /// </summary>
    AdsLevelDone LevelDone(string scene, string cachedJson = null)
    {
        SceneManager.LoadScene(scene);
        Frames();
        if (cachedJson != null)
            PlayerPrefs.SetString(typeof(RemoteConfigJson<RemoteConfigAdsLevelDone.Data>).FullName, cachedJson);
        return Make<AdsLevelDone>(ads =>
        {
            ads.onComplete = Logged("complete");
            Ad<AdAppodealInterstitial>(ads, "interstitial");
            Ad<AdAppodealNonSkippableVideo>(ads, "video");
            rewarded = Ad<AdAppodealRewardedVideo>(ads, "rewarded");
            rewarded.receiveText = Make<Text>(null, ads.transform);
            rewarded.callToActionText = Make<Text>(null, ads.transform);
        });
    }

    /// <summary>
    /// Makes an ad of type T under parent and logs its callbacks as "&lt;name&gt; shown", "failed"
    /// and "closed", plus "finished" for video types, so events keeps the order in which the flow
    /// fires them.
    /// </summary>
    T Ad<T>(Component parent, string name) where T : AdAppodealBase => Make<T>(ad =>
    {
        ad.onShown = Logged(name + " shown");
        ad.onShowFailed = Logged(name + " failed");
        ad.onClosed = Logged(name + " closed");
        if (ad is AdAppodealVideoBase video) video.onFinished = Logged(name + " finished");
    }, parent.transform);

    [Fact]
    public void LevelDoneShowsItsAdAndRewardedVideoPays()
    {
        var ads = LevelDone("Born");
        // The call-to-action already shows the 500-coin reward before any ad is shown.
        Assert.Equal("+ 500", rewarded.callToActionText.text);
        ads.Show();
        Assert.Equal(new[] { "interstitial shown", "interstitial closed", "complete" }, events);

        int coins = Wallet.Coins, coinsWhenShown = -1;
        // coinsWhenShown is captured inside onShown, so the tuple checks that the wallet still
        // held the old amount when the ad opened and had gained exactly 500 by the end.
        rewarded.onShown.AddListener(() => coinsWhenShown = Wallet.Coins);
        events.Clear();
        rewarded.Show();
        Assert.Equal(new[] { "rewarded shown", "rewarded finished", "rewarded closed" }, events);
        Assert.Equal((coins, coins + 500), (coinsWhenShown, Wallet.Coins));
        Assert.Equal("You received 500 coins!", rewarded.receiveText.text);

        events.Clear();
        ads.Show(); // Born's after-reward rule shows nothing
        Assert.Equal(new[] { "complete" }, events);
    }

    [Fact]
    public void FailedAdFallsBackOnlyWhenNextOnFailure()
    {
        // Both rules list adTypes [0,1] at percentile 100 and differ only in nextOnFailure: true
        // for Born, false for Begin.
        const string json = "{\"version\":\"2\",\"ads\":[" +
            "{\"levelName\":\"Born\",\"enabled\":true,\"adTypes\":[0,1],\"percentile\":{\"value\":100},\"percentileAfterReward\":{\"value\":0},\"nextOnFailure\":true}," +
            "{\"levelName\":\"Begin\",\"enabled\":true,\"adTypes\":[0,1],\"percentile\":{\"value\":100},\"percentileAfterReward\":{\"value\":0},\"nextOnFailure\":false}]}";
        // With every load failing, Born moves on from the failed interstitial to the video before
        // completing, while Begin completes right after the interstitial fails.
        Appodeal.FailToLoad = true;
        LevelDone("Born", json).Show();
        Assert.Equal(new[] { "interstitial failed", "video failed", "complete" }, events);

        events.Clear();
        LevelDone("Begin", json).Show();
        Assert.Equal(new[] { "interstitial failed", "complete" }, events);
    }

    [Fact]
    public void DownloadedRuleChoosesTheAd()
    {
        var requests = new List<string>();
        // Only type 1 is allowed, and the expected events show the video rather than the
        // interstitial that Born's default rule gives in the first test.
        const string json = "{\"version\":\"3\",\"ads\":[{\"levelName\":\"Born\",\"enabled\":true,\"adTypes\":[1],\"percentile\":{\"value\":100},\"nextOnFailure\":true}]}";
        using var server = RemoteConfigTests.Serve(new Dictionary<string, string> { ["/Ads/Ads-Level-Done.json"] = json }, requests, out string url);
        // Two base URLs are given separated by a space; the requests assertion at the end expects
        // the ads file to be fetched just once.
        RemoteConfigTests.InitConfig(url + " " + url + "second/");
        var ads = LevelDone("Born");
        // Show waits until the downloaded JSON has replaced the cached entry, so the new rule is
        // the one applied.
        Assert.True(FramesUntil(() => PlayerPrefs.GetString(typeof(RemoteConfigJson<RemoteConfigAdsLevelDone.Data>).FullName) == json));
        ads.Show();
        Assert.Equal(new[] { "video shown", "video finished", "video closed", "complete" }, events);
        Assert.Equal(new[] { "/Ads/Ads-Level-Done.json" }, requests);
    }

    [Fact]
    public void NoAdForPurchasersOrScenesWithoutRule()
    {
        // A scene with no rule gives only onComplete, and so does Born once the purchaser flag is
        // set.
        LevelDone("Scene").Show();
        Assert.Equal(new[] { "complete" }, events);

        events.Clear();
        PlayerPrefs.SetInt("qsda82jd2yhda21", 1); // Purchase's purchaser flag
        LevelDone("Born").Show();
        Assert.Equal(new[] { "complete" }, events);
    }
}
