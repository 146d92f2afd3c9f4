/*
 * Counts souls entering this object. All four collision and trigger callbacks, 2D and 3D, lead
 * into OnEnter, which fires onLightCatched once per Soul-tagged object.
 */
using System.Collections.Generic;
using Project.Template;
using UnityEngine;

public class SoulCatcher : MonoBehaviour
{
	public delegate void OnSoulCatched();

	public OnSoulCatched onLightCatched;

	private List<GameObject> catched = new List<GameObject>();

	private void OnCollisionEnter(Collision collision)
	{
		OnEnter(collision.gameObject);
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		OnEnter(collision.gameObject);
	}

	private void OnTriggerEnter(Collider other)
	{
		OnEnter(other.gameObject);
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		OnEnter(other.gameObject);
	}

	public void OnEnter(GameObject gObject)
	{
		// With no listener set, the object isn't recorded, so it can still be counted once a
		// listener is added.
		if (gObject.CompareTag("Soul") && onLightCatched != null && !catched.Contains(gObject))
		{
			catched.Add(gObject);
			onLightCatched();
		}
	}
}
