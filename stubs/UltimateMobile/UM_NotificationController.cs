// Stand-in for Ultimate Mobile's local notification controller (UM_NotificationController): not the real plugin.
// CancelAllLocalNotifications prints and clears what the Android Native stand-in keeps scheduled.
using System;
using SA.Common.Pattern;

public class UM_NotificationController : Singleton<UM_NotificationController>
{
    public void CancelAllLocalNotifications()
    {
        Console.WriteLine("[UltimateMobile] CancelAllLocalNotifications");
        Singleton<AndroidNotificationManager>.Instance.Scheduled.Clear();
    }
}
