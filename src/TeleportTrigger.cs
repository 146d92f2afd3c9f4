/*
 * Moves whatever touches it to target's position, optionally behind a screen fade. Enter tweens
 * the camera's PostLoading hider from 0 to 1 over hideTime, and when that completes, Teleport
 * moves the object and starts the fade back over showTime.
 */
using System.Collections;
using UnityEngine;

public class TeleportTrigger : MonoBehaviour
{
	public Transform target;
	public bool hideAndShow = true;

	public float hideTime = 0.2f;
	public float showTime = 1f;

	private void Teleport(GameObject gObject)
	{
		DontGoThroughThings dontGoThroughThings = gObject.GetComponent<DontGoThroughThings>();
		// DontGoThroughThings is turned off for the position change and then restored to its
		// earlier enabled state.
		bool wasDontGoThroughThingsEnabled = dontGoThroughThings != null && dontGoThroughThings.enabled;
		if (dontGoThroughThings != null)
		{			
			dontGoThroughThings.enabled = false;
		}
		gObject.transform.position = target.position;
		if (dontGoThroughThings != null)
		{
			dontGoThroughThings.enabled = wasDontGoThroughThingsEnabled;
		}
		if (hideAndShow)
		{
			PostLoading postLoading = Camera.main.GetComponent<PostLoading>();
			postLoading.StartAnimation(0f, showTime, true);
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		Enter(other.gameObject);
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		Enter(other.gameObject);
	}

	private void OnCollisionEnter(Collision collision)
	{
		Enter(collision.gameObject);
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		Enter(collision.gameObject);
	}

	public void Enter(GameObject gObject)
	{
		if (hideAndShow)
		{
			// oncompleteparams hands the touching object to OnHideComplete on this object, and
			// updates call OnHiderUpdate on the main camera. ignoretimescale keeps the fade
			// running when time is slowed or paused.
			Hashtable param = iTween.Hash(
				"from", 0f,
				"to", 1f,
				"time", hideTime,
				"amount", 1,

				"oncompletetarget", gameObject,
				"oncompleteparams", gObject,
				"oncomplete", "OnHideComplete",

				"onupdatetarget", Camera.main.gameObject,
				"onupdate", "OnHiderUpdate",

				"ignoretimescale", true
			);

			PostLoading postLoading = Camera.main.GetComponent<PostLoading>();
			GameObject hiderObject = postLoading.hider.gameObject;
			// The tween runs on the hider object, but its callbacks go to this object and the
			// camera.
			iTween.ValueTo(hiderObject, param);
		}
		else
		{
			Teleport(gObject);
		}
	}

	/// <summary>
	/// iTween calls this by name, so renaming it stops the teleport when hideAndShow is on.
	/// </summary>
	private void OnHideComplete(GameObject gObject)
	{
		Teleport(gObject);
	}

}
