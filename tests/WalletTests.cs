/*
 * Checks the coin balance, its saved value and the components that react to it. Wallet keeps its
 * balance in a static cache that is saved, so a restart that clears the cache reloads the same
 * number. onChanged fires only when the balance really changes. A WalletListener fires once when
 * coins fall below its threshold and does not fire again after a restart, and one keyed to a scene
 * stops answering once that scene is left.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class WalletTests : GameTest
{
    // A new process: the engine state is reset and Wallet's static cache is gone.
    static void Restart()
    {
        Host.Reset();
        // -1 marks the cached balance as not loaded, so the next read takes it from saved storage.
        typeof(Wallet).GetField("coins", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -1);
        // Drops subscribers left over from earlier tests.
        Wallet.onChanged = null;
    }

    public WalletTests() => Restart();

    [Fact]
    public void EarnedCoinsShowAndPersistAcrossRestart()
    {
        var text = Make<TextCoinsShower>();
        var income = Make<IncreaseMoney>(m => m.coins = 1250);
        Frames(1);
        Assert.Equal("0", text.GetComponent<Text>().text);

        income.NOW = true;
        Frames(1);
        Assert.Equal(1250, Wallet.Coins);
        // The shown amount uses a space to separate thousands.
        Assert.Equal("1 250", text.GetComponent<Text>().text);

        Restart();
        Assert.Equal(1250, Wallet.Coins);
    }

    [Fact]
    public void OnChangedOnlyOnChangeAndListenerFiresOnceBelowThreshold()
    {
        Wallet.AddCoins(500);
        int changes = 0, fired = 0;
        Wallet.onChanged += c => changes++;
        Make<WalletListener>(l => { l.onLessThan = new UnityEvent(); l.onLessThan.AddListener(() => fired++); });
        Frames(1);

        Wallet.AddCoins(0);
        // Adding zero leaves the balance unchanged, so no event is raised.
        Assert.Equal(0, changes);
        Wallet.RemoveCoins(100);
        Assert.Equal((1, 0), (changes, fired));
        Wallet.RemoveCoins(200);
        Wallet.RemoveCoins(100);
        // 500 to 400 doesn't fire the listener; going down to 100 fires it once.
        Assert.Equal((3, 1), (changes, fired));

        Restart();
        Make<WalletListener>(l => { l.onLessThan = new UnityEvent(); l.onLessThan.AddListener(() => fired++); });
        Frames(1);
        Wallet.RemoveCoins(50);
        // The listener has already fired before, so after the restart dropping to 50 doesn't fire
        // it again.
        Assert.Equal(1, fired);

        // A listener's scene is left: it no longer answers, and the next one of that scene fires.
        Wallet.AddCoins(500);
        void Shop()
        {
            SceneManager.LoadScene("Shop");
            Frames(1);
            Make<WalletListener>(l => { l.uniqueKey = "shop_listener"; l.onLessThan = new UnityEvent(); l.onLessThan.AddListener(() => fired++); });
            Frames(1);
        }
        Shop();
        SceneManager.LoadScene("Map");
        Frames(1);
        Wallet.RemoveCoins(300);
        // The shop listener's scene was left, so the drop to 250 neither fires it nor marks its
        // key.
        Assert.Equal((1, 0), (fired, PlayerPrefs.GetInt("shop_listener")));
        Shop();
        Wallet.RemoveCoins(100);
        // A new listener with the same key in the reloaded scene fires at 150 and saves 1 under
        // that key.
        Assert.Equal((2, 1), (fired, PlayerPrefs.GetInt("shop_listener")));
    }

    [Fact]
    public void ShopItemsCounterFollowsCoins()
    {
        Wallet.AddCoins(650);
        var circle = Make<Image>();
        var counter = Make<ShopItemsCounter>(c => c.circle = circle);
        Frames(1);
        // With 650 coins, "2" items are affordable and the circle is red.
        Assert.Equal(("2", Color.red), (counter.GetComponent<Text>().text, circle.color));

        Wallet.RemoveCoins(500);
        Frames(61);
        // At 150 coins, 61 frames later, nothing is affordable and the circle turns black.
        Assert.Equal(("0", Color.black), (counter.GetComponent<Text>().text, circle.color));
    }
}
