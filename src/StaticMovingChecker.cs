/*
 * Reports once, as an error, a GameObject marked static whose local position, scale or rotation
 * has changed since Init. It polls every UPDATE_COOLDOWN seconds and disposes its subscription
 * after the first report.
 */
using UnityEngine;
using UniRx;
using System;
using Project.Template;
using DG.Tweening;

public class StaticMovingChecker : MonoBehaviour
{
	const int UPDATE_COOLDOWN = 2;

	OriginalTransform originalTransform;
	IDisposable disposable;

	bool IsStatic ()
	{
		return gameObject.isStatic;
	}

	public void Init ()
	{

		originalTransform = new OriginalTransform (transform);

		disposable = Observable
          .Interval (TimeSpan.FromSeconds (UPDATE_COOLDOWN))
                    .Subscribe (x => {
						if (IsStatic () && originalTransform.ChangedLocal (transform)) {
							gameObject.LogError ("Static object moving detected");
							disposable.Dispose ();
						}
                    })
                    .AddTo (gameObject);
	}
}
