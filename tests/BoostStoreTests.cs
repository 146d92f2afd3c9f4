/*
 * Covers boost store items, which pick a number of charges, price them, and, when bought, take the
 * coins and add the charges to the skill. Each test starts with exactly 1000 coins. It checks the
 * count limits, the price text, and the events for enough or not enough money and for buying.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BoostStoreTests : GameTest
{
    public BoostStoreTests()
    {
        // Tops the shared wallet up or down to exactly 1000 coins, so the sums below do not depend
        // on earlier tests.
        Wallet.AddCoins(1000 - Wallet.Coins);
    }

    static T MakeItem<T>(Action<T> setup = null) where T : BoostStoreItem =>
        Make<T>(b => { b.count = Make<Text>(); b.price = Make<Text>(); setup?.Invoke(b); });

    [Fact]
    public void BuyAddsChargesAndTakesCoins()
    {
        SkillSlowmotion.SetAvailable(true);
        var counter = Make<Text>();
        Make<SkillSlowmotion>(s => { s.playerAnimators = new Animator[0]; s.counter = counter; });
        var item = MakeItem<SlowmotionBoost>();
        Frames(1);

        item.Increase();
        item.Increase();
        // Two increases from 1 give 3 charges at 200 each, so the price reads 600.
        Assert.Equal(("3", "600"), (item.count.text, item.price.text));
        item.Buy();
        // Buying takes 600 of the 1000 coins, leaving 400. The skill's stored count and its
        // on-screen counter both show 3.
        Assert.Equal((400, 3, "3"), (Wallet.Coins, SkillSlowmotion.LoadCountStatic(), counter.text));
        // After a purchase the item resets to 1 charge at 200.
        Assert.Equal(("1", "200"), (item.count.text, item.price.text));
    }

    [Fact]
    public void CountStaysInRangeAndMoneyDecides()
    {
        int enough = 0, notEnough = 0, requested = 0, bought = 0;
        Make<SkillSpeedUp>(s => s.playerAnimators = new Animator[0]);
        Frames(1);
        var item = MakeItem<SpeedUpBoost>(b =>
        {
            b.onEnoughMoney = Count(() => enough++);
            b.onNotEnoughMoney = Count(() => notEnough++);
            b.onBuyRequest = Count(() => requested++);
            b.onBuy = Count(() => bought++);
        });
        item.Decrease();
        // Decreasing at 1 keeps the count at 1. The test expects two enough-money events and none
        // for not enough.
        Assert.Equal(("1", "200", 2, 0), (item.count.text, item.price.text, enough, notEnough));

        for (int i = 0; i < 12; i++) item.Increase();
        // The count stops at 10, even after 12 increases. The price 2 000 is printed with a space
        // as the thousands separator.
        Assert.Equal(("10", "2 000"), (item.count.text, item.price.text));
        Assert.True(notEnough > 0);
        item.BuyRequest();
        item.Buy();
        // At 2000 against 1000 coins, neither BuyRequest nor Buy raises an event or moves coins or
        // charges.
        Assert.Equal((0, 0, 1000, 0), (requested, bought, Wallet.Coins, SkillSpeedUp.LoadCountStatic()));

        for (int i = 0; i < 5; i++) item.Decrease();
        item.BuyRequest();
        item.Buy();
        // Five decreases give 5 charges costing 1000, exactly the wallet. Buying spends every coin
        // and stores 5 charges.
        Assert.Equal((1, 1, 0, 5), (requested, bought, Wallet.Coins, SkillSpeedUp.LoadCountStatic()));
    }
}
