/*
 * Remote config for recurring reminder notifications. Built-in defaults give weekly slots, and
 * every successful download reschedules all local notifications and reports the config version to
 * analytics.
 */
using System;
using UnityEngine;

public class RemoteConfigRememberNotifications : RemoteConfigJson<RemoteConfigRememberNotifications.Data>
{
    public override string FirebaseKey
    {
        get
        {
            return FirebaseInit.FirebaseKeyFormat("notification_config_url");
        }
    }

    public override string FirebaseDefaultValue
    {
        get
        {
            return URL.All("Notifications/Remember-Notification.json");
        }
    }

    protected override Data GenerateDefaultData()
    {
        Data data = new Data();
        // Every default slot repeats every 7 days, with iosRepeatCount set to 3.
        TimeSpan repeatDelay = TimeSpan.FromDays(7.0);
        int iosRepeatCount = 3;
        // All slots share these four pairs of title and message localization terms, from which
        // GetRandomMessage picks one.
        RemoteEntityRememberNotification.RememberNotificationMessage[] messages = new RemoteEntityRememberNotification.RememberNotificationMessage[4]
        {
      new RemoteEntityRememberNotification.RememberNotificationMessage("UI_LOCAL_NOTIFICATION_TITLE_1", "UI_LOCAL_NOTIFICATION_MESSAGE_1"),
      new RemoteEntityRememberNotification.RememberNotificationMessage("UI_LOCAL_NOTIFICATION_TITLE_2", "UI_LOCAL_NOTIFICATION_MESSAGE_2"),
      new RemoteEntityRememberNotification.RememberNotificationMessage("UI_LOCAL_NOTIFICATION_TITLE_3", "UI_LOCAL_NOTIFICATION_MESSAGE_3"),
      new RemoteEntityRememberNotification.RememberNotificationMessage("UI_LOCAL_NOTIFICATION_TITLE_4", "UI_LOCAL_NOTIFICATION_MESSAGE_4")
        };
        data.version = "1";
        // Five weekly slots in local time: Friday 19:00, Saturday and Sunday 16:00, Monday and
        // Wednesday 21:00.
        data.notificationConfigs = new RemoteEntityRememberNotification[5]
        {
      new RemoteEntityRememberNotification(true, true, iosRepeatCount, repeatDelay, TimeSpan.FromHours(19.0), DayOfWeek.Friday, messages),
      new RemoteEntityRememberNotification(true, true, iosRepeatCount, repeatDelay, TimeSpan.FromHours(16.0), DayOfWeek.Saturday, messages),
      new RemoteEntityRememberNotification(true, true, iosRepeatCount, repeatDelay, TimeSpan.FromHours(16.0), DayOfWeek.Sunday, messages),
      new RemoteEntityRememberNotification(true, true, iosRepeatCount, repeatDelay, TimeSpan.FromHours(21.0), DayOfWeek.Monday, messages),
      new RemoteEntityRememberNotification(true, true, iosRepeatCount, repeatDelay, TimeSpan.FromHours(21.0), DayOfWeek.Wednesday, messages)
        };
        return data;
    }

    /// <summary>
    /// Only downloads pass through here; LoadCached parses the cache without rescheduling
    /// notifications.
    /// </summary>
    protected override bool ProcessRawData(string rawData)
    {
        bool processed = base.ProcessRawData(rawData);
        if (processed)
        {
            if (Initializer.Debug)
                Debug.Log("Notification configurations downloaded:\n" + rawData);
            // Runs only after parsing and caching have succeeded.
            LocalNotificationInitializer.ReinitAllNotifications();
            SuperAnalytics.AnalyticsLogEvent(Initializer.Instance.gameObject, "remote_config_notif_ver", this.data.version, -1);
        }
        return processed;
    }

    /// <summary>
    /// Returns the current data object. Each download replaces it with a new one, so call this
    /// again rather than holding an old result.
    /// </summary>
    public Data GetNotificationsData()
    {
        return this.data;
    }

    [Serializable]
    public class Data
    {
        public string version = "0";
        public RemoteEntityRememberNotification[] notificationConfigs;
    }
}
