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

    protected override RemoteConfigRememberNotifications.Data GenerateDefaultData()
    {
        RemoteConfigRememberNotifications.Data data = new RemoteConfigRememberNotifications.Data();
        TimeSpan timeSpan = TimeSpan.FromDays(7.0);
        int iosRepeatCount = 3;
        RemoteEntityRememberNotification.RememberNotificationMessage[] entities = new RemoteEntityRememberNotification.RememberNotificationMessage[4]
        {
      new RemoteEntityRememberNotification.RememberNotificationMessage("UI_LOCAL_NOTIFICATION_TITLE_1", "UI_LOCAL_NOTIFICATION_MESSAGE_1"),
      new RemoteEntityRememberNotification.RememberNotificationMessage("UI_LOCAL_NOTIFICATION_TITLE_2", "UI_LOCAL_NOTIFICATION_MESSAGE_2"),
      new RemoteEntityRememberNotification.RememberNotificationMessage("UI_LOCAL_NOTIFICATION_TITLE_3", "UI_LOCAL_NOTIFICATION_MESSAGE_3"),
      new RemoteEntityRememberNotification.RememberNotificationMessage("UI_LOCAL_NOTIFICATION_TITLE_4", "UI_LOCAL_NOTIFICATION_MESSAGE_4")
        };
        data.version = "1";
        data.notificationConfigs = new RemoteEntityRememberNotification[5]
        {
      new RemoteEntityRememberNotification(true, true, iosRepeatCount, timeSpan, TimeSpan.FromHours(19.0), DayOfWeek.Friday, entities),
      new RemoteEntityRememberNotification(true, true, iosRepeatCount, timeSpan, TimeSpan.FromHours(16.0), DayOfWeek.Saturday, entities),
      new RemoteEntityRememberNotification(true, true, iosRepeatCount, timeSpan, TimeSpan.FromHours(16.0), DayOfWeek.Sunday, entities),
      new RemoteEntityRememberNotification(true, true, iosRepeatCount, timeSpan, TimeSpan.FromHours(21.0), DayOfWeek.Monday, entities),
      new RemoteEntityRememberNotification(true, true, iosRepeatCount, timeSpan, TimeSpan.FromHours(21.0), DayOfWeek.Wednesday, entities)
        };
        return data;
    }

    protected override bool ProcessRawData(string rawData)
    {
        bool rawData1 = base.ProcessRawData(rawData);
        if (rawData1)
        {
            if (Initializer.Debug)
                Debug.Log((object)("Notification configurations downloaded:\n" + rawData));
            LocalNotificationInitializer.ReinitAllNotifications();
            SuperAnalytics.AnalyticsLogEvent(Initializer.Instance.gameObject, "remote_config_notif_ver", this.data.version, -1);
        }
        return rawData1;
    }

    public RemoteConfigRememberNotifications.Data GetNotificationsData()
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
