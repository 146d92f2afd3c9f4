// Stand-in for Android Native Plugin's local notifications (AndroidNotificationBuilder, AndroidNotificationManager):
// not the real plugin. Nothing reaches the device: the builder keeps its values, and each scheduled notification
// is printed and kept in AndroidNotificationManager.Scheduled (stand-in-only, for tests; cleared by Host.Reset,
// which destroys the singleton, and by UM_NotificationController.CancelAllLocalNotifications).
using System;
using System.Collections.Generic;
using SA.Common.Pattern;

public class AndroidNotificationBuilder
{
    public AndroidNotificationBuilder(int id, string title, string message, int time)
    {
        Id = id;
        Title = title;
        Message = message;
        Time = time;
    }

    public int Id { get; }
    public string Title { get; }
    public string Message { get; }
    public int Time { get; }
    public string Icon { get; private set; }
    public string LargeIcon { get; private set; }
    public bool Vibration { get; private set; }
    public bool ShowIfAppForeground { get; private set; }
    public bool Repeating { get; private set; }
    public int RepeatDelay { get; private set; }

    public void SetIconName(string icon) => Icon = icon;
    public void SetLargeIcon(string icon) => LargeIcon = icon;
    public void SetVibration(bool vibration) => Vibration = vibration;
    public void ShowIfAppIsForeground(bool show) => ShowIfAppForeground = show;
    public void SetRepeating(bool repeating) => Repeating = repeating;
    public void SetRepeatDelay(int delay) => RepeatDelay = delay;
}

public class AndroidNotificationManager : Singleton<AndroidNotificationManager>
{
    /// <summary>Stand-in-only: the notifications scheduled so far.</summary>
    public readonly List<AndroidNotificationBuilder> Scheduled = new List<AndroidNotificationBuilder>();

    public int ScheduleLocalNotification(AndroidNotificationBuilder builder)
    {
        Console.WriteLine("[AndroidNative] ScheduleLocalNotification id=" + builder.Id + " title=\"" + builder.Title + "\" message=\""
                          + builder.Message + "\" delay=" + builder.Time + "s repeat=" + (builder.Repeating ? builder.RepeatDelay + "s" : "no"));
        Scheduled.Add(builder);
        return builder.Id;
    }
}
