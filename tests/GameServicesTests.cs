/*
 * Checks the game-services layer as scene components see it. An achievement trigger reports only
 * once the connection made in the first frames is up, and it reports only once. The sign-in
 * buttons, the objects shown when authorized and the player name switch with the connection, and a
 * stored ask time decides whether a later start asks again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameServicesTests : GameTest
{
    public override void Dispose()
    {
        // Environment variables are process-wide, so the player name set by a test is cleared
        // before the next test starts.
        Environment.SetEnvironmentVariable("GAME_PLAYER_NAME", null);
        base.Dispose();
    }

    [Fact]
    public void AchievementOnceAndOnlyWhenConnected()
    {
        var achieve = Make<AchieveTrigger>(a =>
        {
            a.login = true;
            a.achieveKey = "achievement_first_flight";
            a.achieveType = AchieveTrigger.AchieveType.IncrementProgress;
            a.progress = 10f;
        });
        var player = new GameObject("Hero").AddComponent<Collider2D>();
        achieve.SendMessage("OnTriggerEnter2D", player); // still connecting
        Assert.Equal(0f, UM_GameServiceManager.Instance.GetAchievementProgress("achievement_first_flight"));

        // One frame completes the connection; the two later entries then add the 10 only once, and
        // it is also written to PlayerPrefs under the achievement key.
        Frames();
        achieve.SendMessage("OnTriggerEnter2D", player);
        achieve.SendMessage("OnTriggerEnter2D", player);
        Assert.Equal(10f, UM_GameServiceManager.Instance.GetAchievementProgress("achievement_first_flight"));
        Assert.Equal(10f, PlayerPrefs.GetFloat("achievement_first_flight"));
    }

    [Fact]
    public void ButtonsAndNameFollowConnectionAndAskAgainAfterDelay()
    {
        Environment.SetEnvironmentVariable("GAME_PLAYER_NAME", "Ann");
        var name = Make<TextPlayerNameShower>().GetComponent<Text>();
        Assert.False(Make<LeaderboardShower>(l => l.rank = new TextNumberAnimator[0]).gameObject.activeSelf);
        var signedIn = new GameObject("Achievements");
        // The local factory reads signedIn when it is called, so each reassignment below gives the
        // new buttons the new authorized object.
        GooglePlayButtons Buttons() => Make<GooglePlayButtons>(b => { b.key = "google_play_asked"; b.connectRequestDelay = 30f; b.activeWhenAuthorized = new[] { signedIn }; });
        var buttons = Buttons();
        Assert.True(buttons.gameObject.activeSelf);
        Assert.False(signedIn.activeSelf);
        Frames(2);
        Assert.False(buttons.gameObject.activeSelf);
        Assert.True(signedIn.activeSelf);
        Assert.Equal("Ann", name.text);

        Host.Reset(); // next start within the delay: not asked
        signedIn = new GameObject("Achievements");
        buttons = Buttons();
        Frames(2);
        Assert.True(buttons.gameObject.activeSelf);

        Host.Reset(); // asked 40 minutes ago: asked again
        // Stores the last ask as whole minutes since the Unix epoch minus 40, which is further
        // back than the 30 given as connectRequestDelay.
        PlayerPrefs.SetInt("google_play_asked", (int)(DateTime.Now - new DateTime(1970, 1, 1)).TotalMinutes - 40);
        signedIn = new GameObject("Achievements");
        buttons = Buttons();
        Frames(2);
        Assert.False(buttons.gameObject.activeSelf);
    }
}
