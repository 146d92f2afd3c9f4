/*
 * Exercises level locking after a bonus level is played. It checks the lock's time and the
 * countdown on the map point, the return to available once the time runs out, and that only bonus
 * levels announce themselves and pay more per soul. A level is locked by playing its scene and
 * calling Lock. The map points are then built in the "Map" scene, and the order in which their
 * events fire is read from the shared events log.
 */
using System;
using System.Threading;
using SA.Common.Pattern;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BonusLevelLockTests : GameTest
{
    /// <summary>
    /// Adds a new child object holding a T. Passing active false lets a part start hidden, as the
    /// lock timer does below.
    /// </summary>
    static T Child<T>(GameObject parent, bool active = true) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(active);
        go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    // A level point on the map as the scene holds it (its stars left out).
    Level MapLevel(string name)
    {
        var go = new GameObject(name);
        // The object stays inactive while its fields are filled, because Unity defers Awake and
        // OnEnable for an inactive object until it is activated. Activating it at the end then
        // raises the point's event with every reference already set.
        go.SetActive(false);
        var level = go.AddComponent<Level>();
        level.lockerIcon = Child<SpriteRenderer>(go);
        level.levelLockTimer = Child<Text>(go, false);
        level.coinsMultiplierLayout = Child<HorizontalLayoutGroup>(go);
        level.coinsMultiplier = Child<Text>(go);
        level.coinsMultiplierIcon = Child<Image>(go);
        level.stars = new StarShower[0];
        level.onAvailable = Logged(name + " available");
        level.onTimeLock = Logged(name + " time lock");
        level.onUnlock = Logged(name + " unlock");
        go.SetActive(true);
        return level;
    }

    static void Load(string scene)
    {
        // LoadScene only takes effect on a later frame, so one frame is run before the test reads
        // the new scene.
        SceneManager.LoadScene(scene);
        Frames(1);
    }

    [Fact]
    public void PlayedBonusLevelIsLockedForItsCooldownWithATimerThenUnlocks()
    {
        Load("Freliora");
        Make<LevelLocker>().Lock();
        Assert.True(LevelLocker.IsLocked("Freliora"));
        // The 900-second lock is read back a moment after Lock. The range allows up to two seconds
        // of elapsed time.
        Assert.InRange(LevelLocker.GetLockDuration("Freliora").TotalSeconds, 898, 900);
        // A notification is scheduled for the same 900 seconds as the lock.
        Assert.Equal(900, Singleton<AndroidNotificationManager>.Instance.Scheduled[0].Time);

        Load("Map");
        var bonus = MapLevel("Freliora");
        var plain = MapLevel("Born");
        // Each point raises one event as it is enabled. The bonus level is still locked, so it
        // reports a time lock, while the plain level reports available.
        Assert.Equal(new[] { "Freliora time lock", "Born available" }, events);
        Assert.True(bonus.lockerIcon.gameObject.activeSelf);
        Assert.True(bonus.levelLockTimer.gameObject.activeSelf);
        // Either value is accepted, since a second may tick between locking and drawing the map
        // (900 s is 00:15:00).
        Assert.Contains(bonus.levelLockTimer.text, new[] { "00:15:00", "00:14:59" });
        Assert.Equal("x1.5", bonus.coinsMultiplier.text);
        Assert.True(bonus.coinsMultiplierIcon.gameObject.activeSelf);
        // Only the bonus level shows the x1.5 coin multiplier.
        Assert.False(plain.coinsMultiplier.gameObject.activeSelf);

        // The cooldown nearly over: its last second runs out on the map.
        while (DateTime.Now.Millisecond > 400) Thread.Sleep(20);
        PlayerPrefs.SetString("level_unlock_time_Freliora", DateTime.Now.AddSeconds(1).ToString());
        Load("Map");
        events.Clear();
        bonus = MapLevel("Freliora");
        Assert.Equal(new[] { "Freliora time lock" }, events);
        // The point must notice on its own, in later frames, that the lock has expired, and then
        // raise the unlock event.
        Assert.True(FramesUntil(() => events.Count > 1));
        Assert.Equal("Freliora unlock", events[1]);
        Assert.False(bonus.lockerIcon.gameObject.activeSelf);
        Assert.False(bonus.levelLockTimer.gameObject.activeSelf);
        Assert.False(LevelLocker.IsLocked("Freliora"));
    }

    [Fact]
    public void OnlyBonusLevelsAnnounceThemselvesLockAndPayMoreForEachSoul()
    {
        int announced = 0;
        foreach (var scene in new[] { "Born", "Gotcha" })
        {
            Load(scene);
            // The listener counts announcements across both scenes, so the final count of 1 shows
            // that only one of them is a bonus level.
            Make<OnLevelIsBonus>(b => b.todo.AddListener(() => announced++));
            var soul = Make<SoulActor>(s => s.coins = s.gameObject.AddComponent<TextMesh>());
            Make<LevelLocker>().Lock();
            // "Born" pays +15 per soul and "Gotcha" pays +60.
            Assert.Equal(scene == "Born" ? "+15" : "+60", soul.coins.text);
        }
        Assert.Equal(1, announced);
        // Lock leaves "Born" unlocked, while "Gotcha" gets a 12-hour lock.
        Assert.False(LevelLocker.IsLocked("Born"));
        Assert.InRange(LevelLocker.GetLockDuration("Gotcha").TotalHours, 11.99, 12);
    }
}
