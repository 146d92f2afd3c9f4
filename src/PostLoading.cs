/*
 * Fades a full-screen hider sprite with DOTween. On enable it registers as the static instance,
 * resets time scale to 1 and fades the hider out. StartAnimation fades to any alpha and returns a
 * UnityEvent raised when the fade completes, which Loading uses to switch scenes once the screen
 * is covered.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

[RequireComponent (typeof(Camera))]
public class PostLoading : MonoBehaviour
{
	public bool isStopTime;
	public SpriteRenderer hider;
	public float time = 1f;
	private static PostLoading instance;

	public static PostLoading Instance {
		get {
			if (instance == null) {
				// Falls back to the main camera's component while no instance is enabled.
				return Camera.main.GetComponent<PostLoading> ();
			} else {
				return instance;
			}
		}
	}

	void OnEnable ()
	{
		instance = this;
		if (TimeUtils.Instance != null) {
			TimeUtils.Instance.timeScale = 1.0f;
		} else {
			Time.timeScale = 1.0f;
		}
		if (!hider) {
			Debug.LogError ("Hider is null");
		}
		StartAnimation (0, time, false);
	}

	public UnityEvent StartAnimation (float to, float time = 1f, bool ignoreTimescale = true)
	{
		if (isStopTime) {
			TimeUtils.Instance.timeScale = 0;
		}
		UnityEvent onComplete = new UnityEvent ();
		hider.gameObject.SetActive (true);
		// Killing the running fade also drops its completion callback, so only the newest fade's
		// event fires.
		hider.DOKill ();

		// With isStopTime set, the tween runs on unscaled time, so it still advances while
		// timeScale is 0.
		hider.DOFade (to, time).SetEase (Ease.Linear).SetAutoKill (true).SetUpdate (ignoreTimescale || isStopTime).OnComplete (() => {
			OnComplete (onComplete);
		});
		return onComplete;
	}

	void OnComplete (UnityEvent unityEvent)
	{
		if (isStopTime) {
			TimeUtils.Instance.timeScale = 1;
		}
		if (hider.color.a == 0f) {
			hider.gameObject.SetActive (false);
		}
		if (unityEvent != null) {
			unityEvent.Invoke ();
		}
	}

	void OnHiderUpdate (float alpha)
	{
		hider.gameObject.SetActive (true);
		Color color = hider.color;
		color.a = alpha;
		hider.color = color;
	}

	void OnDisable ()
	{
		instance = null;
	}
}
