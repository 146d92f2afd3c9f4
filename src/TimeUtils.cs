/*
 * Scene-wide holder of the game's time scale. Other code writes timeScale or calls Pause, and
 * Update copies the result to Time.timeScale every frame.
 */
using UnityEngine;

public class TimeUtils : MonoBehaviour
{
	public static TimeUtils Instance;

	public float timeScale = 1f;

	private bool gamePaused;

	private float startTimeScale;

	private static int countOfInstances = 0;

	private void Update()
	{
		// Pause takes priority over timeScale, which is clamped to 0..100, e.g. 150 becomes 100.
		// Pausing leaves timeScale untouched, so UnPause resumes at the same value.
		Time.timeScale = gamePaused ? 0f : Mathf.Max(0f, Mathf.Min(100f, timeScale));
	}

	private void OnEnable()
	{
		Instance = this;
		countOfInstances++;
		if (countOfInstances > 1)
		{
			Debug.LogError("TimeUtils has second instance on GameObject:" + gameObject.name);
		}
		startTimeScale = timeScale;
	}

	private void OnDisable()
	{
		countOfInstances--;
		Instance = null;
	}

	public void SetTimeScale(float value)
	{
		timeScale = value;
	}

	public void RevertTimeScale()
	{
		timeScale = startTimeScale;
	}

	public void Pause()
	{
		gamePaused = true;
	}

	public void UnPause()
	{
		gamePaused = false;
	}
}
