/*
 * Checks Facebook login. The profile JSON comes from a file whose path is passed in an environment
 * variable, and a null path makes the login fail. On success the profile is saved and handed to
 * analytics and ad settings, with the age taken from the birth year or from the age range. A
 * failed login raises onAuthFail and logs an error event.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class FacebookTests : GameTest
{

    public override void Dispose()
    {
        // Clears the profile path so a later test does not log in by accident.
        Environment.SetEnvironmentVariable("GAME_FACEBOOK_PROFILE", null);
        base.Dispose();
    }

    AuthorizeFB Login(string profileJson)
    {
        string path = null;
        // The JSON is written under the test data path, and its path is handed on through the
        // environment variable.
        if (profileJson != null) File.WriteAllText(path = Path.Combine(dataPath, "fb.json"), profileJson);
        Environment.SetEnvironmentVariable("GAME_FACEBOOK_PROFILE", path);
        var auth = Make<AuthorizeFB>(a =>
        {
            a.onAuth = new UnityEvent();
            a.onAuth.AddListener(() => events.Add("auth"));
            a.onAuthFail = new UnityEvent();
            a.onAuthFail.AddListener(() => events.Add("fail"));
        });
        // With no saved profile, the login object stays active.
        Assert.True(auth.gameObject.activeSelf);
        auth.Auth();
        return auth;
    }

    [Fact]
    public void LoginSavesProfileAndHandsItOn()
    {
        Login("{\"id\":\"1001\",\"first_name\":\"Ann\",\"last_name\":\"Lee\",\"email\":\"ann@example.com\",\"gender\":\"female\",\"birthday\":\"01/01/1990\",\"age_range\":\"21\"}");
        Assert.Equal(new[] { "auth" }, events);
        var profile = UserProfile.LoadMe();
        Assert.Equal(("1001", "Ann", "ann@example.com"), (profile.fb_id, profile.firstName, profile.email));
        string log = output.ToString();
        Assert.Contains("[Firebase] LogEvent login level=Scene game_object=AuthorizeFB action=fb_login", log);
        Assert.Contains("[Firebase] SetUserId 1001", log);
        Assert.Contains("[Firebase] SetUserProperty gender=female", log);
        Assert.Contains("[Appodeal] UserSettings gender=FEMALE", log);
        // With a full birth date, the age is the current year minus the birth year.
        Assert.Contains("[Appodeal] UserSettings age=" + (DateTime.Now.Year - 1990), log);

        Host.Reset(); // next start: not logged in, the saved profile hides the login
        // A saved profile hides the login on the next start.
        Assert.False(Make<AuthorizeFB>().gameObject.activeSelf);
    }

    [Fact]
    public void AgeFromRangeWithoutBirthYear()
    {
        Login("{\"id\":\"7\",\"gender\":\"male\",\"birthday\":\"05/17\",\"age_range\":\"18\"}");
        Assert.Contains("[Appodeal] UserSettings gender=MALE", output.ToString());
        // A birthday without a year leaves the age taken from the age range, 18.
        Assert.Contains("[Appodeal] UserSettings age=18", output.ToString());
        UserProfile.LoadMe().Log();
        Assert.Contains("Age =               18", output.ToString());
    }

    [Fact]
    public void FailedLoginRaisesOnAuthFailAndLogsError()
    {
        Login(null);
        Assert.Equal(new[] { "fail" }, events);
        // A failed login saves no profile.
        Assert.Null(UserProfile.LoadMe());
        Assert.Contains("[Firebase] LogEvent c_error level=Scene game_object=AuthorizeFB message=Login failed", output.ToString());
        Assert.Contains("action=fb_login_error", output.ToString());
    }
}
