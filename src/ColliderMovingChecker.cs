/*
 * Watches a GameObject for transform changes made without physics and reports the first one as an
 * error. Init snapshots the transform into an OriginalTransform, then polls every UPDATE_COOLDOWN
 * seconds. On a tick where neither the object nor any ancestor has a Rigidbody2D, and its world
 * position, lossy scale or rotation differs from the snapshot, it logs and disposes its own
 * subscription. The subscription is also bound to the GameObject, so it ends when the object is
 * destroyed, and nothing runs until Init is called.
 */
using UnityEngine;
using UniRx;
using System;
using Project.Template;
using DG.Tweening;

public class ColliderMovingChecker : MonoBehaviour
{
	/// <summary>
	/// Polling period, in seconds, of the interval observable.
	/// </summary>
	const int UPDATE_COOLDOWN = 2;

	OriginalTransform originalTransform;
	IDisposable disposable;

	/// <summary>
	/// Walks up the parent chain recursively and returns true at the first level that has a
	/// Rigidbody2D, or false after the root.
	/// </summary>
	bool IsRigidbody (Transform transform)
	{
		if (transform.GetComponent<Rigidbody2D> () != null) {
			return true;
		}
		if (transform.parent != null) {
			return IsRigidbody (transform.parent);
		}
		return false;
	}

	public void Init ()
	{

		originalTransform = new OriginalTransform (transform);

		disposable = Observable
          .Interval (TimeSpan.FromSeconds (UPDATE_COOLDOWN))
                    .Subscribe (x => {
						if (!IsRigidbody (transform) && originalTransform.Changed (transform)) {
							gameObject.LogError ("Collider transformation without Rigidbody detected");
							// Disposing stops further ticks, so each object reports at most once.
							disposable.Dispose ();
						}
                    })
                    .AddTo (gameObject);
	}
}

/// <summary>
/// Snapshot of a Transform's world and local position, scale and rotation taken at construction.
/// Changed compares the world values and ChangedLocal the local ones, each returning true at the
/// first difference; Unity's == on Vector3 and Quaternion allows a tiny tolerance, so float noise
/// below it is not reported.
/// </summary>
public class OriginalTransform
{
	Vector3 originalPosition = Vector3.zero;
	Vector3 originalScale = Vector3.zero;
	Quaternion originalRotation = Quaternion.identity;

	Vector3 originalLocalPosition = Vector3.zero;
	Vector3 originalLocalScale = Vector3.zero;
	Quaternion originalLocalRotation = Quaternion.identity;

	public OriginalTransform (Transform transform)
	{
		originalPosition = new Vector3 (transform.position.x, transform.position.y, transform.position.z);
		originalScale = new Vector3 (transform.lossyScale.x, transform.lossyScale.y, transform.lossyScale.z);
		originalRotation = new Quaternion (transform.rotation.x, transform.rotation.y, transform.rotation.z, transform.rotation.w);

		originalLocalPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
		originalLocalScale = new Vector3 (transform.localScale.x, transform.localScale.y, transform.localScale.z);
		originalLocalRotation = new Quaternion (transform.localRotation.x, transform.localRotation.y, transform.localRotation.z, transform.localRotation.w);
	}

	public bool Changed (Transform transform)
	{
		if (originalPosition != transform.position) {
			return true;
		}
		if (originalScale != transform.lossyScale) {
			return true;
		}
		if (originalRotation != transform.rotation) {
			return true;
		}
		return false;
	}

	public bool ChangedLocal (Transform transform)
	{
		if (originalLocalPosition != transform.localPosition) {
			return true;
		}
		if (originalLocalScale != transform.localScale) {
			return true;
		}
		if (originalLocalRotation != transform.localRotation) {
			return true;
		}
		return false;
	}
}
