/*
 * Checks skill upgrades, charges and timed effects. Buying a level takes coins from the Wallet,
 * saves the level and shares it with every skill of the same type; once the top level is reached,
 * further buys do nothing. An activation uses a saved charge, lasts as long as the level allows,
 * then blocks reuse through a cooldown. Slowmotion eases Time.timeScale down and back, and
 * speed-up raises engine values for a while and then restores them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SkillTests : GameTest
{
    /// <summary>
    /// Gives every skill an empty animator array so setup never depends on player animators in the
    /// scene.
    /// </summary>
    static T MakeSkill<T>(Action<T> setup = null) where T : Skill =>
        Make<T>(s => { s.playerAnimators = new Animator[0]; setup?.Invoke(s); });

    [Fact]
    public void BuyingLevelsTakesCoinsSavesAndReachesMax()
    {
        // Sets the balance to exactly 1000, whatever earlier tests left.
        Wallet.AddCoins(1000 - Wallet.Coins);
        SkillShield.SetAvailable(true);
        int maxed = 0;
        var shop = MakeSkill<SkillShield>(s => s.onMaxLevel = Count(() => maxed++));
        var hud = MakeSkill<SkillShield>();
        Frames(1);

        shop.BuyNextLevel();
        // The first level costs 400, and the second skill instance and the saved level see the new
        // level at once.
        Assert.Equal((600, 2, 2, 2), (Wallet.Coins, shop.Level, hud.Level, SkillShield.GetLevel()));
        shop.BuyNextLevel();
        // With 600 coins the next level can't be bought: coins, level and the max count stay the
        // same.
        Assert.Equal((600, 2, 0), (Wallet.Coins, shop.Level, maxed));
        var info = Make<Text>();
        shop.SetLevelUpInfoText(info);
        Assert.Equal("Duration +1 s", info.text);
        Wallet.AddCoins(200);
        shop.BuyNextLevel();
        shop.BuyNextLevel();
        // 800 coins buys level 3, which is the top level, so onMaxLevel fires once and the fourth
        // buy has no effect.
        Assert.Equal((0, 3, 1), (Wallet.Coins, SkillShield.GetLevel(), maxed));

        var games = SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance;
        games.Connect();
        PlayerPrefs.SetInt("SLOWMOTION_LEVEL", 8);
        Wallet.AddCoins(17000);
        var slow = MakeSkill<SkillSlowmotion>(s => s.forceActive = true);
        Frames(1);
        slow.BuyNextLevel();
        // Level 8 to 9 costs all 17000 coins and completes the "MaxSlowmotion" achievement.
        Assert.Equal((0, 9), (Wallet.Coins, SkillSlowmotion.GetLevel()));
        Assert.Equal(100f, games.GetAchievementProgress("MaxSlowmotion"));
    }

    [Fact]
    public void ActivationUsesChargeLastsLevelDurationThenCoolsDown()
    {
        SkillShield.SetAvailable(true);
        PlayerPrefs.SetInt("SHIELD_COUNT", 1);
        int last = 0, unblocked = 0;
        var bar = Make<Image>();
        var counter = Make<Text>();
        var shield = MakeSkill<SkillShield>(s =>
        {
            s.powerbar = bar;
            s.counter = counter;
            s.onDeactivateLast = Count(() => last++);
            s.onUnblock = Count(() => unblocked++);
        });
        Frames(1);
        Assert.Equal("1", counter.text);

        shield.Activate();
        // Activation uses the one saved charge, and both the counter and the preference drop to 0.
        Assert.Equal(("0", 0), (counter.text, PlayerPrefs.GetInt("SHIELD_COUNT", -1)));
        Host.Run(0.5f);
        Assert.True(shield.IsActive);
        // Halfway through, the bar shows about half of the duration left.
        Assert.InRange(bar.fillAmount, 0.45f, 0.55f);
        Host.Run(0.55f);
        Assert.False(shield.IsActive);
        // The effect has ended before 1.05 s, and since no charges are left, onDeactivateLast
        // fires.
        Assert.Equal(1, last);

        shield.Activate();
        // During the cooldown Activate does nothing.
        Assert.False(shield.IsActive);
        Host.Run(3f);
        Assert.Equal(1, unblocked);
        // After the 3 s cooldown the skill is unblocked once, and the bar is back to about a
        // fifth.
        Assert.InRange(bar.fillAmount, 0.19f, 0.21f);
        shield.Activate();
        Host.Run(1.45f);
        Assert.True(shield.IsActive);
        Host.Run(0.1f);
        // The second activation lasts about 1.5 s: it is still on at 1.45 s and off at 1.55 s.
        Assert.False(shield.IsActive);
    }

    [Fact]
    public void SlowmotionScalesTimeAndSpeedUpScalesEnginesThenRestore()
    {
        PlayerPrefs.SetInt("SLOWMOTION_LEVEL", 2);
        PlayerPrefs.SetInt("SLOWMOTION_COUNT", 1);
        var time = Make<TimeUtils>();
        var slow = MakeSkill<SkillSlowmotion>(s => s.timeScale = 0.25f);
        Frames(1);
        // The slowmotion skill stays hidden until SlowmotionActivator.Setup turns it on.
        Assert.False(slow.gameObject.activeSelf);
        Make<SlowmotionActivator>().Setup();
        Assert.True(slow.gameObject.activeSelf);

        slow.Activate();
        Host.Run(0.2f);
        // The scale eases toward 0.25 rather than jumping, so at 0.2 s it sits near 0.62.
        Assert.InRange(time.timeScale, 0.62f, 0.63f);
        Host.Run(1.3f);
        Assert.Equal(0.25f, Time.timeScale);
        Host.Run(1.45f);
        Assert.True(Time.timeScale < 1f);
        Host.Run(0.1f);
        // It stays below 1 up to 2.95 s in and is fully back to 1 at 3.05 s.
        Assert.Equal(1f, Time.timeScale);

        SkillSpeedUp.SetAvailable(true);
        PlayerPrefs.SetInt("SPEEDUP_COUNT", 1);
        var engine = Make<PlayerEngine>();
        var speedUp = MakeSkill<SkillSpeedUp>(s => s.engines = new List<PlayerEngine> { engine });
        Frames(1);
        speedUp.Activate();
        Host.Run(1f);
        Assert.Equal((15f, 15f), (engine.speed, engine.power));
        Host.Run(1.05f);
        Assert.False(speedUp.IsActive);
        // Once the effect ends, engine speed and power go back to 10 and the smoothing values read
        // 5.
        Assert.Equal((10f, 10f, 5f, 5f), (engine.speed, engine.power, engine.xSmoothGoing, engine.ySmoothFalling));
    }
}
