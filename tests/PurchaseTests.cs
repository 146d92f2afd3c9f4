/*
 * Checks Purchase. Free and login items credit the wallet at once and fire onSuccess. A store item
 * whose purchase comes back unpaid fires onFailed and credits nothing. The constructor empties the
 * wallet so each test starts at zero, and the counters track the event calls.
 */
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class PurchaseTests : GameTest
{
    int succeeded, failed;

    public PurchaseTests()
    {
        // Adding the negated balance brings the wallet to exactly 0.
        Wallet.AddCoins(-Wallet.Coins);
    }

    Purchase MakePurchase(Purchase.Item item)
    {
        var purchase = Make<Purchase>(p =>
        {
            p.item = item;
            p.coins = Make<Text>();
            p.onSuccess = new UnityEvent();
            p.onSuccess.AddListener(() => succeeded++);
            p.onFailed = new UnityEvent();
            p.onFailed.AddListener(() => failed++);
        });
        Frames(1);
        return purchase;
    }

    [Fact]
    public void FreeAndFacebookLoginItemsPayAtOnce()
    {
        var free = MakePurchase(Purchase.Item.coins_free);
        free.Buy();
        MakePurchase(Purchase.Item.coins_fb_login).Buy();
        // The free item's label reads 400 and both items together make 1000, so the login item
        // adds 600. Neither marks the user as a purchaser.
        Assert.Equal(("400", 1000, 2, 0), (free.coins.text, Wallet.Coins, succeeded, failed));
        Assert.False(Purchase.IsUserPurchaser());
    }

    [Fact]
    public void StoreItemAnsweredUnpaidGivesNothing()
    {
        var pack = MakePurchase(Purchase.Item.coins_small_pack);
        pack.Buy();
        // The label shows the pack size with a space as the thousands separator, and the wallet
        // stays at 0.
        Assert.Equal(("8 000", 0, 0, 1), (pack.coins.text, Wallet.Coins, succeeded, failed));
        Assert.False(Purchase.IsUserPurchaser());
    }
}
