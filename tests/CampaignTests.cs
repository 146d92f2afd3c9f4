/*
 * Checks a campaign that counts a player once. The count is taken only on the first game start and
 * only when a listed app appears in the installed apps, which the test passes through an
 * environment variable. It reads the stored counter and the number of onTrackable events.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class CampaignTests : GameTest
{
    int trackable;

    public override void Dispose()
    {
        // Clears the variable so the app list does not reach later tests.
        Environment.SetEnvironmentVariable("GAME_INSTALLED_APPS", null);
        base.Dispose();
    }

    void Start(int startCount, string installedApps)
    {
        // The installed apps are one comma-separated string.
        Environment.SetEnvironmentVariable("GAME_INSTALLED_APPS", installedApps);
        PlayerPrefs.SetInt(Initializer.COUNT_OF_GAME_STARTED, startCount);
        Make<AppTurboCampaign>(c =>
        {
            c.onTrackable = new UnityEvent();
            c.onTrackable.AddListener(() => trackable++);
        });
        Frames();
    }

    [Fact]
    public void CountsOnFirstStartWithListedApp()
    {
        // The matching entry is in upper case, so the app match is expected to ignore case.
        Start(1, "com.example.mail,COM.APPTURBO.APPOFTHENIGHT");
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("AppTurboCampaign"), trackable));
    }

    [Fact]
    public void NotCountedOnLaterStartsOrWithoutListedApp()
    {
        // A start count of 2 counts nothing, even with a listed app.
        Start(2, "com.appturbo.appoftheday2015");
        Start(1, "com.example.mail");
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("AppTurboCampaign"), trackable));
    }
}
