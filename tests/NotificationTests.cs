/*
 * Checks that starting the local notification initializer schedules the remember, daily-reward and
 * bonus-level notifications, and that the notifications setting toggle cancels and restores them.
 * StartUp seeds the cached remember-notification config in PlayerPrefs, creates the initializer
 * and runs frames. Each test then reads what the notification manager holds through Scheduled.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class NotificationTests : GameTest
{
    /// <summary>
    /// ToArray copies the manager's list into a new array, so later scheduling or cancelling does
    /// not change a result a test has already read.
    /// </summary>
    static AndroidNotificationBuilder[] Scheduled() => AndroidNotificationManager.Instance.Scheduled.ToArray();

    void StartUp()
    {
        // The cache key is the config holder's full type name. The stored JSON is version "4" with
        // message variant 2, built by RemoteConfigTests.Notifications.
        PlayerPrefs.SetString(typeof(RemoteConfigJson<RemoteConfigRememberNotifications.Data>).FullName, RemoteConfigTests.Notifications("4", 2));
        Make<LocalNotificationInitializer>();
        Frames();
    }

    [Fact]
    public void StartUpSchedulesRememberDailyAndLockedBonusLevels()
    {
        SceneManager.LoadScene("Freliora");
        Frames();
        Make<LevelLocker>().Lock();
        StartUp();

        var scheduled = Scheduled();
        // Exactly three entries: the weekly remember notification, the daily reward, and one bonus
        // level for the scene that LevelLocker locked.
        Assert.Equal(3, scheduled.Length);
        var remember = scheduled.Single(n => n.Title == "Ready for a ride?");
        Assert.True(remember.Repeating && !remember.ShowIfAppForeground);
        // 7 * 24 * 3600 = 604800 seconds, one week, matching the "7.00:00:00" repeat delay in the
        // seeded config.
        Assert.Equal(7 * 24 * 3600, remember.RepeatDelay);
        Assert.InRange(remember.Time, 0, 7 * 24 * 3600);
        var daily = scheduled.Single(n => n.Title == "Daily reward");
        // A repeat delay of 86400 is one day, and the first fire time of 86340 is one minute less.
        Assert.Equal((1, true, 86400, 86340), (daily.Id, daily.Repeating, daily.RepeatDelay, daily.Time));
        var bonus = scheduled.Single(n => n.Title == "Bonus level Freliora is open");
        // The check allows the bonus level's first fire time to sit up to 10 seconds below 900.
        Assert.InRange(bonus.Time, 890, 900);
    }

    [Fact]
    public void SettingOffCancelsAllAndOnSchedulesAgain()
    {
        StartUp();
        var toggle = Make<SettingsReceiveNotifications>().GetComponent<Toggle>();
        Frames();
        Assert.True(toggle.isOn);
        int count = Scheduled().Length;

        toggle.isOn = false;
        Assert.Empty(Scheduled());
        // While notifications are off, registering a bonus level must leave the schedule empty.
        LocalNotificationInitializer.RegisterBonusLevelNotification("Lorsaya", 600);
        Assert.Empty(Scheduled());

        toggle.isOn = true;
        // Turning the setting back on restores as many entries as before, not only the daily
        // reward.
        Assert.Equal(count, Scheduled().Length);
        Assert.Contains(Scheduled(), n => n.Title == "Daily reward");
    }
}
