/*
 * Plays its animation whenever the scene's SoulCatcher reports a catch and saved progress shows
 * the caught count has reached the total. It unsubscribes on destroy.
 */
using UnityEngine;

public class AllLightsCachedTrigger : AnimateObjects
{

	private SoulCatcher soulCatcher;

	protected void Start()
	{
		// Assumes a SoulCatcher exists in the scene when Start runs.
		soulCatcher = FindObjectOfType<SoulCatcher>();
		soulCatcher.onLightCatched += OnLightCatched;
	}

	private void OnLightCatched()
	{
		Progress progress = ProgressSaver.Instance.GetProgress();

		bool allPassed = progress.countOfCatchedLights >= progress.totalCountOfLights;

		if (allPassed)
		{
			Animate();
		}
	}

	private void OnDestroy()
	{
		soulCatcher.onLightCatched -= OnLightCatched;
	}

}
