/*
 * Logs an error on the GameObject when a scene name is null or empty, or an event is null; nothing
 * is thrown, so callers go on.
 */
using Project.Template;
using UnityEngine;
using UnityEngine.Events;

public static class ValidateUtils
{
	public static void Validate(GameObject gameObject, string sceneName)
	{
		if (string.IsNullOrEmpty(sceneName))
		{
			gameObject.LogError("Scene name is empty");
		}
	}

	public static void Validate(GameObject gameObject, UnityEvent unityEvent)
	{
		if (unityEvent == null)
		{
			gameObject.LogError("Event is missing");
		}
	}
}
