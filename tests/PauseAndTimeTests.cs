/*
 * Checks the pause and time components. PauseMenu zeroes and restores the time scale, swaps two
 * object sets and has ProgressSaver count the pause. TimeUtils caps and reverts the time scale,
 * PostLoading hides its hider and leaves time running, and TextTimer counts down and up. Each test
 * builds components with Make and advances the host with Frames or Host.Run before reading engine
 * state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class PauseAndTimeTests : GameTest
{
    [Fact]
    public void PauseMenuPausesTimeSwitchesObjectsAndCountsThePause()
    {
        var time = Make<TimeUtils>();
        // Empty characters and souls let ProgressSaver run without a level. The pause count read
        // below lives in its progress.
        var saver = Make<ProgressSaver>(p => { p.characters = new GameObject[0]; p.souls = new List<SoulActor>(); });
        GameObject menu = new GameObject("menu"), hud = new GameObject("hud");
        int paused = 0, resumed = 0;
        var pause = Make<PauseMenu>(p =>
        {
            p.activateInPauseObjects = new[] { menu };
            // The null entry checks that pausing and resuming go through a missing object in the
            // list.
            p.deactivateInPauseObjects = new[] { hud, null };
            p.onPauseAnimation = Make<AnimateObjects>(a => a.todo.AddListener(() => paused++));
            p.onResumeAnimation = Make<AnimateObjects>(a => a.todo.AddListener(() => resumed++));
        });
        Assert.False(menu.activeSelf);
        // Setting 0.5 before pausing lets the test show that resume restores this value rather
        // than 1.
        time.SetTimeScale(0.5f);

        pause.OnChange();
        Frames(1);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(menu.activeSelf);
        Assert.False(hud.activeSelf);
        // The pause count stays 0 while the game is paused and only becomes 1 after the resume
        // below.
        Assert.Equal(0, saver.GetProgress().countOfPauseUsage);

        pause.OnChange();
        Frames(1);
        Assert.Equal(0.5f, Time.timeScale);
        Assert.False(menu.activeSelf);
        Assert.True(hud.activeSelf);
        Assert.Equal((1, 1), (paused, resumed));
        Assert.Equal(1, saver.GetProgress().countOfPauseUsage);

        time.SetTimeScale(500f);
        Frames(1);
        // A requested scale of 500 is capped at 100.
        Assert.Equal(100f, Time.timeScale);
        time.RevertTimeScale();
        Frames(1);
        // RevertTimeScale lands on 1, not on the 0.5 used earlier.
        Assert.Equal(1f, Time.timeScale);

        var hider = new GameObject("Hider").AddComponent<SpriteRenderer>();
        Make<PostLoading>(p => { p.isStopTime = true; p.hider = hider; });
        // After 1.5 seconds of host time the hider must be inactive and the time scale back at 1,
        // even though isStopTime was set.
        Host.Run(1.5f);
        Assert.Equal((false, 1f), (hider.gameObject.activeSelf, Time.timeScale));
    }

    [Fact]
    public void TextTimerCountsDownFiringOnTimerEndOnceAndCountsUp()
    {
        int ended = 0;
        var down = Make<TextTimer>(t =>
        {
            t.text = Make<Text>();
            t.revert = true;
            t.timeFrom = 2;
            t.onTimerEnd = new UnityEvent();
            t.onTimerEnd.AddListener(() => ended++);
        });
        var up = Make<TextTimer>(t => t.text = Make<Text>());
        Frames(1);
        // Before starting, the countdown shows its 2 seconds as "0:02" and the count-up timer
        // shows "0:00".
        Assert.Equal(("0:02", "0:00"), (down.text.text, up.text.text));

        down.StartTimer();
        up.StartTimer();
        Frames(30);
        Assert.Equal("0:02", down.text.text);
        // With the time scale at 0 the countdown does not move across 100 frames, so it runs on
        // scaled time.
        Time.timeScale = 0f;
        Frames(100);
        Assert.Equal("0:02", down.text.text);
        Time.timeScale = 1f;
        Frames(40);
        Assert.Equal(("0:01", 0), (down.text.text, ended));
        Frames(60);
        Frames(60);
        // onTimerEnd has fired exactly once, although frames keep running after the countdown
        // reached zero.
        Assert.Equal(("0:00", 1), (down.text.text, ended));

        Frames(1, 60f);
        // Past one minute the count-up timer is formatted as minutes and two-digit seconds.
        Assert.Equal("1:04", up.text.text);
    }
}
