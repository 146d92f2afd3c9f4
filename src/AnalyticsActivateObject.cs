using UnityEngine;

    /// <summary>
    /// Analytics object that logs show and hide events when this object
    /// is enabled or disabled.
    /// </summary>
    public class AnalyticsActivateObject : SuperAnalytics
    {
        protected virtual void OnEnable()
        {
            AnalyticsLogEvent("show_" + gameObject.name, gameObject.name, -1);
        }

        protected virtual void OnDisable()
        {
            AnalyticsLogEvent("hide_" + gameObject.name, gameObject.name, -1);
        }

    }
