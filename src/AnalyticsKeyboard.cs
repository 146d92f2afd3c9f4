/*
 * Outside the editor, logs one key event per frame in which any key goes down, labelled with that
 * frame's typed characters.
 */
using UnityEngine;

public class AnalyticsKeyboard : SuperAnalytics
{
	public long value;
	public string category = "user";
	public string action = "button";
	public string preLabel = string.Empty;
	public string postLabel = string.Empty;

	void Update ()
	{
		if (!Application.isEditor)
		{
			if (Input.anyKeyDown)
			{
				AnalyticsLogEvent(EVENT_KEY, Input.inputString, -1);
			}
		}
	}
}
