/*
 * Checks objects whose state hangs on stored keys or on trigger contacts. Param activators share a
 * stored flag, and time deactivators live for a set time after their timer starts. Once triggers
 * fire only one time, and the boost dialog trigger also needs enough coins. An active trigger
 * switches bodies and particles, and engine zones and a speed boost change player engines.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class ConditionalObjectTests : GameTest
{
    [Fact]
    public void ObjectsFollowTheirStoredKeys()
    {
        var badge = Make<ObjectActivatorByParam>(o => o.key = "new_item");
        Assert.False(badge.IsActive());
        badge.Activate(true);
        var copy = Make<ObjectActivatorByParam>(o => o.key = "new_item");
        // The value stored by one activator is seen by a new one with the same key.
        Assert.True(badge.IsActive() && copy.IsActive());
        badge.Activate(false);
        // An activator made before the change only follows it after Refresh.
        copy.Refresh();
        Assert.False(badge.IsActive() || copy.IsActive());
        // A key never stored falls back to defaultActive.
        Assert.True(Make<ObjectActivatorByParam>(o => { o.key = "other"; o.defaultActive = true; }).IsActive());

        ObjectTimeDeactivator Offer() => Make<ObjectTimeDeactivator>(o => { o.deactivateTimeKey = "offer"; o.timeToLife = 600; });
        var offer = Offer();
        Frames(1);
        // Before StartTimer has run for its key, the object switches itself off.
        Assert.False(offer.gameObject.activeSelf);
        offer.StartTimer();
        var later = Offer();
        Frames(1);
        Assert.True(offer.gameObject.activeSelf && later.gameObject.activeSelf);
        PlayerPrefs.SetString("offer", "1");
        var expired = Offer();
        Frames(1);
        // With the value "1" stored under the key, a new object stays off.
        Assert.False(expired.gameObject.activeSelf);
        var brief = Make<ObjectTimeDeactivator>(o => { o.deactivateTimeKey = "brief"; o.timeToLife = 1; });
        brief.StartTimer();
        Assert.True(brief.gameObject.activeSelf);
        // The timer has a life of 1 second, so after 1.1 seconds the next frame switches the
        // object off.
        System.Threading.Thread.Sleep(1100);
        Frames(1);
        Assert.False(brief.gameObject.activeSelf);

        int fired = 0;
        T Once<T>(int minCoins = 0) where T : OnEnableOnceTrigger => Make<T>(t =>
        {
            t.action = new UnityEvent();
            t.action.AddListener(() => fired++);
            if (t is BoostDialogTutorialActivator b) b.minCoins = minCoins;
        });
        var once = Once<OnEnableOnceTrigger>();
        once.gameObject.SetActive(false);
        once.gameObject.SetActive(true);
        Once<OnEnableOnceTrigger>();
        // Re-enabling the trigger, or making another one of the same type, does not fire it again.
        Assert.Equal(1, fired);
        Assert.True(once.Triggered());
        // The boost dialog trigger needs at least minCoins in the wallet. One coin short, it does
        // not fire, and at exactly the wallet's coins it does.
        Assert.False(Once<BoostDialogTutorialActivator>(Wallet.Coins + 1).Triggered());
        Assert.True(Once<BoostDialogTutorialActivator>(Wallet.Coins).Triggered());
        Assert.Equal(2, fired);
    }

    [Fact]
    public void ActiveTriggerSwitchesBodiesAndParticlesOnEnterAndExit()
    {
        var body = Make<Rigidbody2D>();
        var playing = Make<ParticleSystem>();
        playing.Play();
        var idle = Make<ParticleSystem>();
        string log = "";
        var trigger = Make<ActiveTrigger>(t =>
        {
            t.activationObjects = new[] { body.gameObject, playing.gameObject, idle.gameObject };
            t.forceDeactive = true;
            t.enter = new UnityEvent();
            t.exit = new UnityEvent();
            t.enter.AddListener(() => log += "E");
            t.exit.AddListener(() => log += "X");
        });
        var player = Make<Collider2D>();
        Frames(2);
        // forceDeactive leaves every object off after start-up, with its body no longer simulated
        // and its particles stopped.
        Assert.False(body.simulated || playing.isPlaying || body.gameObject.activeSelf);

        trigger.SendMessage("OnTriggerEnter2D", player);
        // Entering turns the objects on again, resumes the body, and restarts only particles that
        // were playing before.
        Assert.True(body.simulated && playing.isPlaying && body.gameObject.activeSelf);
        Assert.False(idle.isPlaying);
        trigger.SendMessage("OnTriggerExit2D", player);
        Assert.False(body.simulated || playing.isPlaying || body.gameObject.activeSelf);
        Assert.Equal("EX", log);
    }

    [Fact]
    public void EngineZonesChangeThePlayerEngineAndTheSpeedUpEngines()
    {
        var engine = Make<PlayerEngine>();
        var player = engine.gameObject.AddComponent<Collider2D>();
        engine.GetComponent<CustomInput>().input = new Vector2(0, 1);
        var zone = Make<VerticalEnginePowerDisabler>(z => { z.speedMultiplier = 0.5f; z.xSmoothMultiplier = 2f; });
        zone.SendMessage("OnTriggerEnter2D", player);
        Frames(10);
        // Inside the zone, vertical power is off and the vertical velocity is 0 even with input
        // up. The speed is halved from 10 to 5, and both x smoothings are doubled from 5 to 10.
        Assert.Equal((false, 5f, 10f, 10f, 0f), (engine.verticalPowerEnable, engine.speed, engine.xSmoothGoing, engine.xSmoothStopping,
            engine.GetComponent<Rigidbody2D>().velocity.y));
        zone.SendMessage("OnTriggerExit2D", player);
        Frames(10);
        // Leaving the zone restores the values, and the engine climbs again.
        Assert.Equal((true, 10f, 5f, 5f), (engine.verticalPowerEnable, engine.speed, engine.xSmoothGoing, engine.xSmoothStopping));
        Assert.True(engine.GetComponent<Rigidbody2D>().velocity.y > 0);

        // Gives the speed-up skill two stored charges for the two activations below.
        PlayerPrefs.SetInt("SPEEDUP_COUNT", 2);
        var skill = Make<SkillSpeedUp>(s => { s.playerAnimators = new Animator[0]; s.engines = new List<PlayerEngine> { engine }; s.forceActive = true; });
        var car = Make<PlayerEngine>();
        var actor = Make<DeathCarActor>(d => { d.carEngine = car; d.onEnter = Make<AnimationTrigger>(); d.onExit = Make<AnimationTrigger>(); });
        Frames(1);
        actor.onEnter.SendMessage("OnTriggerEnter2D", player);
        // The car actor's enter trigger adds the car's engine to the boosted engines, and its exit
        // trigger removes it.
        Assert.Equal(new[] { engine, car }, skill.engines);
        actor.onExit.SendMessage("OnTriggerEnter2D", player);
        Assert.Equal(new[] { engine }, skill.engines);

        skill.Activate(); // the car enters mid-boost: the boost goes on with the engines it began with
        Host.Run(1f);
        actor.onEnter.SendMessage("OnTriggerEnter2D", player);
        Host.Run(1.05f);
        Assert.False(skill.IsActive);
        // The boost has ended by 2.05 s. The car joined after the boost began, so it was never
        // sped up, and both engines are back at 10.
        Assert.Equal((10f, 10f), (engine.speed, car.speed));

        skill.Activate(); // the car, in before the boost, is boosted and restored though it leaves mid-boost
        Host.Run(1f);
        // The boost raises both engines from 10 to 15.
        Assert.Equal((15f, 15f), (engine.speed, car.speed));
        actor.onExit.SendMessage("OnTriggerEnter2D", player);
        Host.Run(1.05f);
        // The car left mid-boost, yet it is still restored to 10 when the boost ends, with its
        // power also at 10.
        Assert.Equal((10f, 10f, 10f), (engine.speed, car.speed, car.power));
    }
}
