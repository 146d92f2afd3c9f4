/*
 * One recurring reminder slot from the notification config: a weekday and local time, repeat
 * settings, and message variants. Helpers pick a message and compute the seconds until the next
 * slot.
 */
using System;
using UnityEngine;

[Serializable]
public class RemoteEntityRememberNotification
{
    public bool showInForeground;
    public bool repeating;
    public int iosRepeatCount;
    /// <summary>
    /// The TimeSpans are kept as strings because JsonUtility does not serialize TimeSpan. The
    /// constructor writes them with ToString, e.g. 7 days as 7.00:00:00, and the properties below
    /// parse them back.
    /// </summary>
    [SerializeField]
    private string repeatDelay;
    [SerializeField]
    private string localTime;
    public DayOfWeek dayOfWeek;
    public RememberNotificationMessage[] messageVariants;

    public RemoteEntityRememberNotification()
    {
    }

    public RemoteEntityRememberNotification(
      bool showInForeground,
      bool repeating,
      int iosRepeatCount,
      TimeSpan repeatDelay,
      TimeSpan localTime,
      DayOfWeek dayOfWeek,
      RememberNotificationMessage[] messageVariants)
    {
        this.showInForeground = showInForeground;
        this.repeating = repeating;
        this.iosRepeatCount = iosRepeatCount;
        this.repeatDelay = repeatDelay.ToString();
        this.localTime = localTime.ToString();
        this.dayOfWeek = dayOfWeek;
        this.messageVariants = messageVariants;
    }

    public TimeSpan RepeatDelay
    {
        get
        {
            // Throws if the stored string is missing or malformed.
            return TimeSpan.Parse(this.repeatDelay);
        }
    }

    public TimeSpan LocalTime
    {
        get
        {
            return TimeSpan.Parse(this.localTime);
        }
    }

    public RememberNotificationMessage GetRandomMessage()
    {
        if (this.messageVariants.Length < 1)
            return null;
        // The int upper bound of Range is exclusive, so every index can be picked.
        return this.messageVariants[UnityEngine.Random.Range(0, this.messageVariants.Length)];
    }

    /// <summary>
    /// Example: on Wednesday at 20:00 with a Friday 19:00 slot, daysAhead is 5 - 3 = 2, the target
    /// is Friday 19:00, and the result is 47 h = 169200 s. For a Wednesday 19:00 slot the target is
    /// already past, so a week is added.
    /// </summary>
    public int GetDelayToFirstShow()
    {
        DateTime now = DateTime.Now;
        int daysAhead = this.dayOfWeek - now.DayOfWeek;
        if (daysAhead < 0)
            daysAhead += 7;
        TimeSpan localTime = this.LocalTime;
        DateTime dateTime = new DateTime(now.Year, now.Month, now.Day, localTime.Hours, localTime.Minutes, localTime.Seconds, localTime.Milliseconds).AddDays(daysAhead);
        if (now > dateTime)
            dateTime = dateTime.AddDays(7.0);
        return (int)(dateTime - now).TotalSeconds;
    }

    [Serializable]
    public class RememberNotificationMessage
    {
        public string titleKey;
        public string messageKey;

        public RememberNotificationMessage(string titleKey, string messageKey)
        {
            this.titleKey = titleKey;
            this.messageKey = messageKey;
        }

        public bool ValidData
        {
            get
            {
                if (!string.IsNullOrEmpty(this.titleKey))
                    return !string.IsNullOrEmpty(this.messageKey);
                return false;
            }
        }
    }
}
