/*
 * Holds one level's play statistics and derives score, coins and star count from them.
 * ProgressSaver.Save first calls CalculateScore, then reads the stored record through LoadOld and
 * passes it to UpdateBests and Merge, so bests and running totals carry over between runs before
 * the object is written back.
 */
using UnityEngine;
using Firebase.RemoteConfig;

[System.Serializable]
public class Progress
{
	public const float ONE_STAR_RATIO = 0.25f;
	public const float TWO_STAR_RATIO = 0.7f;
	public const float THREE_STAR_RATIO = 0.99f;
	public string sceneName;
	public float time;
	public int countOfCollision;
	public int countOfDeath;
	public int countOfRestartUsage;
	public int countOfPauseUsage;
	public int countOfCompletion;
	public int countOfCatchedLights;
	public int totalCountOfCachedLights;
	public int totalCountOfLights;

	public float score;
	public float bestScore;

	/// <summary>
	/// Bests start at the worst possible value, so the first Min or Max in UpdateBests always takes
	/// the run's own figure.
	/// </summary>
	public float bestTime = float.MaxValue;
	public int bestCountOfDeath = int.MaxValue;
	public int bestCountOfCatchedLights = int.MinValue;

	public bool Done()
	{
		// A run counts as done only once CompleteTracking has recorded a positive elapsed time.
		return time > 0;
	}

	public Progress LoadOld()
	{
		return ProgressSaver.ForceLoad(sceneName);
	}

	public void UpdateBests(Progress oldProgress)
	{

		bestTime = Mathf.Min(time, oldProgress.bestTime);
		bestCountOfDeath = Mathf.Min(countOfDeath, oldProgress.bestCountOfDeath);
		bestCountOfCatchedLights = Mathf.Max(countOfCatchedLights, oldProgress.bestCountOfCatchedLights);
		bestScore = Mathf.Max(score, oldProgress.bestScore);
	}

	public void Merge(Progress oldProgress)
	{
		totalCountOfCachedLights += oldProgress.totalCountOfCachedLights;
		countOfCompletion += oldProgress.countOfCompletion;
	}
	public int CalculateCoins()
	{
		// An unfinished run earns nothing; a finished one earns the remote-config static reward
		// plus CoinsRewardPerOne for each caught light.
		if (Done())
		{
			FirebaseInit.InitRemoteConfig();

			int result = (int)FirebaseRemoteConfig.GetValue(
					MonetizationConfigs.LEVEL_COMPLETION_STATIC_REWARD).LongValue;

			result += SoulActor.CoinsRewardPerOne() * countOfCatchedLights;
			return result;
		}
		return 0;
	}

	public float CalculateScore()
	{
		float result = 0;

		// Example: 3 lights in 100 s with 2 deaths gives 4500 + 2000 + 8000 = 14500. The time
		// bonus is zero from 120 s on, and the death bonus is zero from 10 deaths on.
		result += 1500 * countOfCatchedLights;
		result += Mathf.Max(0, 120 - time) * 100;
		result += Mathf.Max(0, 10 - countOfDeath) * 1000;

		return score = result;
	}

	public int CountOfStars(bool best = false)
	{
		// With no lights in the level, the ratio is 1 for a finished run (three stars) and 0
		// otherwise. Example: 3 of 4 lights gives 0.75, so two stars.
		float ratio = time > 0 ? 1 : 0;

		if (totalCountOfLights > 0)
		{
			if (best)
			{
				ratio = (float)bestCountOfCatchedLights / totalCountOfLights;
			}
			else
			{
				ratio = (float)countOfCatchedLights / totalCountOfLights;
			}
		}
		int count = 0;
		if (ratio >= ONE_STAR_RATIO) { count++; }
		if (ratio >= TWO_STAR_RATIO) { count++; }
		if (ratio >= THREE_STAR_RATIO) { count++; }
		return count;
	}

	/// <summary>
	/// Clears only collisions, deaths and pauses; restarts, time and caught lights keep their
	/// values.
	/// </summary>
	public void Reset()
	{
		countOfCollision = 0;
		countOfDeath = 0;
		countOfPauseUsage = 0;
	}
}
