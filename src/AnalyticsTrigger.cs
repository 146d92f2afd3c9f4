/*
 * Reports an EVENT_TRIGGER event with the configured action when a Player-tagged object enters
 * this 3D or 2D trigger, or when Enter is called directly.
 */
using UnityEngine;

/// <summary>
/// Analytics trigger.
/// This object tracks player entering into box collider.
/// </summary>
public class AnalyticsTrigger : SuperAnalytics
{
	public bool once;
	public string action;
	private bool wasTriggered;

	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.CompareTag("Player"))
		{
			Enter();
		}
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.gameObject.CompareTag("Player"))
		{
			Enter();
		}
	}

	public void Enter()
	{
		if (!Application.isEditor)
		{
			// With once set, wasTriggered blocks repeats; it is never reset here and is only set
			// outside the editor.
			if ((once == true && wasTriggered == false) || once == false)
			{
				wasTriggered = true;
				AnalyticsLogEvent(EVENT_TRIGGER, action, -1);

			}
		}
	}
}
