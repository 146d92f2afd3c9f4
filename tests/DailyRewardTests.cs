/*
 * Checks the daily reward dialog. On the first day it stays shut. Once a day has passed since the
 * stored check date, it opens, pays 300 coins from its button or 600 through a rewarded video, and
 * closes. The open and close counts are fields of the test instance, so they run on across
 * Host.Reset.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class DailyRewardTests : GameTest
{
    int opened, closed;

    public DailyRewardTests()
    {
        // Each test starts with an empty wallet.
        Wallet.AddCoins(-Wallet.Coins);
    }

    static AnalyticsButton Button()
    {
        var button = Make<AnalyticsButton>();
        Make<Text>(null, button.transform);
        return button;
    }

    DailyRewardActor MakeDaily()
    {
        var daily = Make<DailyRewardActor>(d =>
        {
            d.getReward = Button();
            d.getAdReward = Button();
            d.rewardedVideo = Make<AdAppodealRewardedVideo>(v => v.onFinished = new UnityEngine.Events.UnityEvent(), d.transform);
            // The ad button shows the video, and the payout is expected once the video's
            // onFinished fires.
            d.getAdReward.onClick.AddListener(d.rewardedVideo.Show);
            d.receivedDialogText = Make<Text>();
            var dialog = d.GetComponent<Dialog>();
            dialog.onOpen = new UnityEngine.Events.UnityEvent();
            dialog.onOpen.AddListener(() => opened++);
            dialog.onClose = new UnityEngine.Events.UnityEvent();
            dialog.onClose.AddListener(() => closed++);
        });
        Frames(1);
        return daily;
    }

    static void Yesterday() =>
        PlayerPrefs.SetString("first_daily_reward_check_date", DateTime.Now.AddDays(-1).ToString());

    [Fact]
    public void ShutOnFirstDayOpensLaterPaysOnceAndShuts()
    {
        var daily = MakeDaily();
        daily.Refresh();
        // On the first day, Refresh does not open the dialog.
        Assert.Equal(0, opened);

        Host.Reset();
        Yesterday();
        daily = MakeDaily();
        Assert.Equal("Get 300 coins", daily.getReward.GetComponentInChildren<Text>().text);
        daily.Refresh();
        Assert.Equal(1, opened);
        daily.getReward.OnPointerClick(new PointerEventData());
        // Claiming pays 300 coins, closes the dialog, and fills in the received text.
        Assert.Equal((300, 1, "You received 300 coins!"), (Wallet.Coins, closed, daily.receivedDialogText.text));

        Host.Reset();
        daily = MakeDaily();
        daily.Refresh();
        // In a new run on the same day, the claimed reward does not reopen the dialog.
        Assert.Equal(1, opened);
    }

    [Fact]
    public void AdRewardPaysThroughRewardedVideo()
    {
        Yesterday();
        var daily = MakeDaily();
        daily.Refresh();
        daily.getAdReward.OnPointerClick(new PointerEventData());
        // One frame lets the video finish before the payout is read.
        Frames(1);
        // The ad reward is 600, twice the plain 300.
        Assert.Equal((600, 1, "You received 600 coins!"), (Wallet.Coins, closed, daily.receivedDialogText.text));
        daily.Refresh();
        Assert.Equal(1, opened);
    }
}
