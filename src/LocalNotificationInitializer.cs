/*
 * Schedules Android local notifications from three sources: remote-config reminder entries, a
 * repeating daily reward, and one for each bonus level that is still locked. Start reserves low
 * notification IDs and rebuilds the schedule when the cached remote data is valid. It then
 * synchronizes the remote config now and again after every Firebase fetch. ReinitAllNotifications
 * always cancels everything before registering. Each register step returns early when the player
 * has turned notifications off, so disabling them leaves nothing scheduled after the next rebuild.
 */
using System;
using SA.Common.Pattern;
using UnityEngine;
using SA.Common.Util;
using Firebase.RemoteConfig;
using I2.Loc;

/// <summary>
/// Manager for local notifications.
/// Current notifications:
/// 1) Remote-configured remember notifications
/// 2) Daily reward (periodic)
/// 3) Bonus level unlocked
/// </summary>
public class LocalNotificationInitializer : MonoBehaviour
{
    /// <summary>
    /// ID for the daily reward local notification
    /// </summary>
    private const int ID_DAILY_REWARD = 1;

    /// <summary>
    /// Use this notification sender to be able to unsubscribe when enters the game
    /// </summary>
    static string RECALL_USER_TO_GAME_KEY = "recal_user_to_game";

    /// <summary>
    /// Name of the small icon for the notifications. Using Icon without any font settings
    /// </summary>
    public static string NOTIFICATION_SMALL_ICON = "ic_stat_notification";

    /// <summary>
    /// Default application icon for in the notifications
    /// </summary>
    public static string NOTIFICATION_ICON = "app_icon";

    /// <summary>
    /// Key for Daily Reward's notification time in PlayerPrefs
    /// </summary>
    private const string DAILY_BONUS_NOTIFICATION_KEY = "DailyBonus_notification_time_key";

    /// <summary>
    /// Shared by Start and the static register methods; RegisterRememberNotifications reads its
    /// notification data.
    /// </summary>
    private static RemoteConfigRememberNotifications remoteConfig = new RemoteConfigRememberNotifications();

    /// <summary>
    /// Clears all notification schedulers and register all the notifications again
    /// </summary>
    public static void ReinitAllNotifications()
    {
        // Clearing old notifications
        ClearAllNotifications();

        RegisterRememberNotifications();

        // Register period reward notification
        RegisterDailyRewardNotification();

        RegisterAllBonusLevelNotifications();
    }

    public static void ClearAllNotifications()
    {
        Singleton<UM_NotificationController>.Instance.CancelAllLocalNotifications();
    }

    private void Start()
    {
        // Must run before any IdFactory.NextId call below, so generated IDs for reminders and
        // bonus levels start above the fixed daily reward ID.
        UpNotificationIdToPossibleMinimalValue();

        // Daily logging for notifications version
        SuperAnalytics.AnalyticsLogEvent(gameObject, "remote_config_notif_ver", remoteConfig.GetNotificationsData().version);

        // Without valid cached data, the existing schedule is left as it is.
        if (remoteConfig.LoadCached().IsValidData)
        {
            ReinitAllNotifications();
        }

        ForceSync();
        // The handler ignores the fetch result and only resynchronizes.
        FirebaseInit.onFirebaseRemoteConfigFetched += (result) =>
        {
            ForceSync();
        };
    }

    private static void ForceSync()
    {
        remoteConfig.Synchronize();
    }

    /// <summary>
    /// The empty loop ends only once NextId returns a value above ID_DAILY_REWARD, so it relies on
    /// each read yielding a new, larger ID.
    /// </summary>
    private static void UpNotificationIdToPossibleMinimalValue()
    {
        // ID_DAILY_REWARD is bigger than some engine's ID-s
        while (IdFactory.NextId <= ID_DAILY_REWARD) { }
    }

    private static bool RegisterDailyRewardNotification()
    {
        if (!SettingsReceiveNotifications.ReceiveNotifications())
        {
            return false;
        }

        string title = LocalizationManager.GetTermTranslation("UI_LOCAL_NOTIFICATION_DAILY_REWARD_TITLE");
        string message = LocalizationManager.GetTermTranslation("UI_LOCAL_NOTIFICATION_DAILY_REWARD_MESSAGE");

        int repeatDelay = (int) TimeSpan.FromDays(1).TotalSeconds;

        // repeatDelay is one day, 86400 seconds. The first notification fires at 86340 seconds, a
        // minute earlier, and then repeats every 86400.
        AndroidNotificationBuilder notif = BuildAndroidNotification(ID_DAILY_REWARD, title, message, repeatDelay - 60);

        notif.SetRepeating(true);
        notif.SetRepeatDelay(repeatDelay);

        Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification(notif);

        return true;
    }

    private static void RegisterAllBonusLevelNotifications()
    {
        if (!SettingsReceiveNotifications.ReceiveNotifications())
        {
            return;
        }


        // Only locked bonus levels get a notification, timed to the lock's remaining duration
        // truncated to whole seconds.
        foreach (string sceneName in Levels.BONUS_LEVELS.Keys)
        {
            if (LevelLocker.IsLocked(sceneName))
            {
                RegisterBonusLevelNotification(sceneName, (int) LevelLocker.GetLockDuration(sceneName).TotalSeconds);
            }
        }
    }

    public static void RegisterBonusLevelNotification(string sceneName, int delay)
    {
        if (!SettingsReceiveNotifications.ReceiveNotifications())
        {
            return;
        }

        // This method is public, so callers may pass any delay: negative delays are dropped, but a
        // delay of zero is still scheduled.
        if (delay < 0)
            return;

        // The localized title is a format string whose {0} receives the scene name.
        string title = string.Format(LocalizationManager.GetTermTranslation("UI_LOCAL_NOTIFICATION_BONUS_LEVEL_UNLOCKED_TITLE"), sceneName);
        string message = LocalizationManager.GetTermTranslation("UI_LOCAL_NOTIFICATION_BONUS_LEVEL_UNLOCKED_MESSEGE");

        Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification(BuildAndroidNotification(IdFactory.NextId, title, message, delay));
    }

    private static bool RegisterRememberNotifications()
    {
        if (!SettingsReceiveNotifications.ReceiveNotifications())
        {
            return false;
        }

        // A config is skipped, with an error logged, when it is null, its message is missing or
        // invalid, or either translation is null. The remaining configs are still scheduled.
        foreach (RemoteEntityRememberNotification notificationConfig in remoteConfig.GetNotificationsData().notificationConfigs)
        {
            if (notificationConfig == null)
            {
                Debug.LogError("Remote notification is null");
                continue;
            }

            RemoteEntityRememberNotification.RememberNotificationMessage message = notificationConfig.GetRandomMessage();
            if (message == null || !message.ValidData)
            {
                Debug.LogError("Remote notifications. Data isn't valid");
                continue;
            }

            string title = LocalizationManager.GetTermTranslation(message.titleKey);
            string text = LocalizationManager.GetTermTranslation(message.messageKey);

            if (title == null)
            {
                Debug.LogError("Remote notifications. Title is null");
                continue;
            }

            if (text == null)
            {
                Debug.LogError("Remote notifications. Message is null");
                continue;
            }

            int timeToFire = notificationConfig.GetDelayToFirstShow();
            AndroidNotificationBuilder builder = BuildAndroidNotification(IdFactory.NextId, title, text, timeToFire);

            // These remote values override the builder defaults, including the foreground flag
            // that BuildAndroidNotification sets to true.
            builder.SetRepeating(notificationConfig.repeating);
            builder.SetRepeatDelay((int) notificationConfig.RepeatDelay.TotalSeconds);
            builder.ShowIfAppIsForeground(notificationConfig.showInForeground);

            Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification(builder);
        }

        return true;
    }

    /// <summary>
    /// Builder setup shared by all three notification kinds: both icons, vibration, and showing
    /// while the app is in the foreground.
    /// </summary>
    private static AndroidNotificationBuilder BuildAndroidNotification(int id, string title, string message, int delay)
    {
        AndroidNotificationBuilder builder = new AndroidNotificationBuilder(id, title, message, delay);
        builder.SetIconName(NOTIFICATION_SMALL_ICON);
        builder.SetLargeIcon(NOTIFICATION_ICON);
        builder.SetVibration(true);
        builder.ShowIfAppIsForeground(true);
        return builder;
    }
}
