using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChapterUnlockTests : GameTest
{
    // The map's chapter II entry: its unlocker after the last level of chapter I.
    ChapterUnlocker Unlocker()
    {
        // The unlocker is tied to this level by its scene name "Bahamut". The object stays
        // inactive, so the Level's own start-up never runs.
        var last = new GameObject("Bahamut");
        last.SetActive(false);
        var unlocker = Make<ChapterUnlocker>(u =>
        {
            u.KEY_OBFUSCATED = "chapter_ii";
            u.previousLevel = last.AddComponent<Level>();
            u.onLevelDone = Logged("level done");
            u.onLoadUnlocked = Logged("load unlocked");
            u.onUnlockRequest = Logged("request");
            u.onEnoughCoins = Logged("enough");
            u.onNotEnoughCoins = Logged("not enough");
            u.onUnlock = Logged("unlock");
        });
        Frames(1);
        return unlocker;
    }

    [Fact]
    public void ChapterTwoStaysLockedUntilPaidAndStaysUnlockedAfterwards()
    {
        ProgressSaver.ForceLoad("Bahamut");
        Unlocker();
        // Without saved progress for "Bahamut", the unlocker raises no event at all.
        Assert.Empty(events);

        FileUtils.CreateDirectory(ProgressSaver.GetFolder());
        // A saved progress entry for the scene is what marks the previous level as done.
        FileUtils.SaveFile(ProgressSaver.GetFileName("Bahamut"), new Progress { sceneName = "Bahamut", time = 60 });
        ProgressSaver.ForceLoad("Bahamut");
        Host.Reset();
        var unlocker = Unlocker();
        Assert.Equal(new[] { "level done" }, events);

        Wallet.AddCoins(9999 - Wallet.Coins);
        unlocker.UnlockRequest();
        // At 9999 coins, one short of the price, the test expects "not enough" before "request",
        // and no coins are taken.
        Assert.Equal(new[] { "level done", "not enough", "request" }, events);
        Assert.Equal(9999, Wallet.Coins);

        events.Clear();
        Wallet.AddCoins(12000 - Wallet.Coins);
        unlocker.UnlockRequest();
        var yes = Make<AnalyticsButton>(b => b.gameObject.AddComponent<Text>());
        unlocker.SetBuyRequestPositiveButtonAction(yes);
        unlocker.SetConfirmPositiveButtonText(yes.GetComponent<Text>());
        // The price is written into the confirm button's text.
        Assert.Equal("Yes (10 000)", yes.GetComponent<Text>().text);
        yes.OnPointerClick(null);
        Assert.Equal(new[] { "enough", "request", "unlock" }, events);
        // Clicking yes pays 10 000 of the 12000 coins, leaving 2000.
        Assert.Equal(2000, Wallet.Coins);

        events.Clear();
        Host.Reset();
        Unlocker();
        // A fresh unlocker after a new run finds the chapter already unlocked, and the coins stay
        // at 2000.
        Assert.Equal(new[] { "load unlocked" }, events);
        Assert.Equal(2000, Wallet.Coins);
    }
}
