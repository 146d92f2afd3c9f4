/*
 * Loads sceneName, or reloads the current scene when isRestart is set. This happens on a trigger
 * enter, when enterNow is ticked, or after autoActivationDelay seconds. Enter raises onTrigger,
 * fades song out and subscribes to Loading.onLoadingScene so onExit fires, then calls
 * Loading.LoadLevel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UniRx;
using System;

public class SceneChangeTrigger : EvilMonoBehaviour
{
	public delegate void OnTrigger();

	public OnTrigger onTrigger;
	public OnTrigger onExit;

	public AudioSource song;
	public bool enterNow;

	public string sceneName;

	[Space]
	public bool showLoading;
	[Space]
	public bool isRestart;
	[Space]
	public bool autoActivation;
	/// <summary>
	/// time sets both the music fade duration and the time argument passed to LoadLevel.
	/// </summary>
	public float time = 1f;
	public float autoActivationDelay = 30f;

	private float startTime;


	protected virtual void Start()
	{
		startTime = Time.time;
		if (isRestart)
		{
			sceneName = SceneManager.GetActiveScene().name;
		}
		ValidateUtils.Validate(gameObject, sceneName);
	}

	protected virtual void Update()
	{
		// Time.time is scaled, so pausing delays auto activation. The flag is cleared so it fires
		// only once.
		if (autoActivation && Time.time > startTime + autoActivationDelay)
		{
			autoActivation = false;
			Enter();
		}

		if (enterNow)
		{
			enterNow = false;
			Enter();
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		Enter();
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		Enter();
	}

	public void Enter()
	{
		if (onTrigger != null)
		{
			onTrigger();
		}

		if (song != null)
		{
			// The fade ignores time scale, so it runs even while paused.
			iTween.AudioTo(gameObject, iTween.Hash(
				"time", time,
				"audiosource", song,
				"volume", 0,
				"ignoretimescale", true
			));
		}

		// Removing before adding keeps a single subscription when Enter runs more than once.
		Loading.onLoadingScene -= OnExit;
		Loading.onLoadingScene += OnExit;

		if (isRestart)
		{
			sceneName = SceneManager.GetActiveScene().name;
			TimeUtils.Instance.UnPause();
			// The load runs afterwards on the main thread through ObserveOnMainThread, once
			// TimeUtils has been unpaused.
			Observable
				.Start(() =>
				{
					new WaitForEndOfFrame();
					return;
				})
				.ObserveOnMainThread()
				.Subscribe(u => Loading.LoadLevel(sceneName, time, showLoading));
		}
		else
		{
			Loading.LoadLevel(sceneName, time, showLoading);
		}
	}

	private void OnExit(string sceneName)
	{
		if (onExit != null)
		{
			onExit();
		}
	}

}
