/*
 * Lets any GameObject log an analytics event through SuperAnalytics, always passing -1 as the
 * argument after the action.
 */
using System.Collections.Generic;
using UnityEngine;

public static class AnalyticsExtensions
{
	public static void AnalyticsLogEvent(this GameObject gObject, string c_event, string action, IDictionary<string, object> additionalParams = null)
	{
		SuperAnalytics.AnalyticsLogEvent(gObject, c_event, action, -1, additionalParams);
	}
}
