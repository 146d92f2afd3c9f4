/*
 * Shows a timer on a Text. It counts up from StartTimer, or with revert counts down from timeFrom
 * and fires onTimerEnd once at zero. Before StartTimer it shows timeFrom for a countdown or 0 for
 * a count-up. It uses scaled Time.time.
 */
using UnityEngine;
using UnityEngine.UI;
using Project.Template;
using UnityEngine.Events;

public class TextTimer : MonoBehaviour
{
    public Text text;
    public float timeFrom = 30;
    [Space]
    public bool revert;
    public UnityEvent onTimerEnd;
    private bool onTimerEndInvoked;

    /// <summary>
    /// -1 means not started; Update treats any value from 0 on as running.
    /// </summary>
    private float startTime = -1;

    public void StartTimer()
    {
        startTime = Time.time;

        // A non-positive timeFrom only logs an error; the countdown then reads 0 at once and fires
        // onTimerEnd.
        if (revert && timeFrom <= 0)
        {
            this.LogError("timeFrom <= 0");
        }
    }

    void Update()
    {
        if (startTime >= 0)
        {
            if (revert)
            {
                // Clamped at 0: with timeFrom 30 and a start at 10 s, the timer shows 15 at 25 s
                // and 0 from 40 s on.
                var time = Mathf.Max(0, startTime + timeFrom - Time.time);
                text.text = TextUtils.BonuesLevelInsideTimer(time);

                if (time == 0 && onTimerEnd != null && !onTimerEndInvoked)
                {
                    // The flag is set before Invoke and never reset, so a later StartTimer does
                    // not fire the event again.
                    onTimerEndInvoked = true;
                    onTimerEnd.Invoke();
                }
            }
            else
            {
                var time = Time.time - startTime;
                text.text = TextUtils.BonuesLevelInsideTimer(time);
            }
        }
        else if (revert)
        {
            text.text = TextUtils.BonuesLevelInsideTimer(timeFrom);
        }
        else
        {
            text.text = TextUtils.BonuesLevelInsideTimer(0);
        }
    }
}
