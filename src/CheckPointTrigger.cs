/*
 * Makes itself the respawn point on any contact. It sets the static lastRespawn, plays an optional
 * animation, raises onNewCheckPoint on the first hit, and logs analytics outside the editor.
 */
using UnityEngine;

public class CheckPointTrigger : SuperAnalytics
{
	public delegate void OnNewCheckPoint();

	public OnNewCheckPoint onNewCheckPoint;

	public CheckPointRespawn checkPointRespawn;

	public AnimateObjects animateObjects;

	private bool wasTriggered;
	public bool once = true;


	private void OnDetect(GameObject gObject)
	{
		// This is false only when once is set and the checkpoint has already fired. With once
		// false, every contact logs analytics, but onNewCheckPoint still fires only on the first.
		if ((once && !wasTriggered) || !once)
		{
			if (!wasTriggered)
			{
				if (onNewCheckPoint != null)
				{
					onNewCheckPoint();
				}
			}

			wasTriggered = true;

			if (!Application.isEditor)
			{
				AnalyticsLogEvent(SuperAnalytics.EVENT_CHECKPOINT, gameObject.name, -1);
			}
		}

		// This runs on every contact, so touching an older checkpoint again makes it the respawn
		// target again.
		CheckPointRespawn.lastRespawn = checkPointRespawn;

		if (animateObjects != null)
		{
			animateObjects.Animate();
		}
	}

	private void OnCollisionEnter(Collision collision)
	{
		OnDetect(collision.gameObject);
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		OnDetect(collision.gameObject);
	}

	private void OnTriggerEnter(Collider other)
	{
		OnDetect(other.gameObject);
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		OnDetect(other.gameObject);
	}

}
