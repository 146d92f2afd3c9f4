/*
 * Slow-motion skill. Its level, remaining count and availability are stored in PlayerPrefs, and
 * the static lists give the duration and upgrade price for each level. While the skill runs,
 * OnInvoking eases TimeUtils.timeScale down to timeScale, holds it there, and eases it back to 1
 * before the end.
 */
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SkillSlowmotion : Skill
{
	public static List<float> durations = new List<float>
	{
		2f,
		3f,
		4f,
		5f,
		6f,
		7f,
		8f,
		9f,
		10f
	};

	/// <summary>
	/// prices[Level] is the cost of the next upgrade; since the stored level defaults to 1, the
	/// first upgrade costs 300.
	/// </summary>
	public static List<int> prices = new List<int>
	{
		0,
		300,
		1000,
		2000,
		4000,
		7000,
		11000,
		16000,
		17000
	};

	private const string IS_AVAILABLE_KEY = "IS_SLOWMOTION_AVAILABLE";

	private const string LEVEL_KEY = "SLOWMOTION_LEVEL";

	private const string COUNT_KEY = "SLOWMOTION_COUNT";

	public UnityEvent onInDeactivation;

	public float timeScale = 0.5f;

	public float deactivateSoundDuration = 0.25f;

	private const float startSmoothTime = 0.4f;

	private const float endSmoothTime = 0.4f;

	private bool onInDeactivationActivated;

	public static bool IsAvailable()
	{
		return PlayerPrefs.GetInt(IS_AVAILABLE_KEY, 0) == 1;
	}

	public static void SetAvailable(bool value)
	{
		PlayerPrefs.SetInt(IS_AVAILABLE_KEY, value ? 1 : 0);
	}

	public static int LoadCountStatic()
	{
		return PlayerPrefs.GetInt(COUNT_KEY, 0);
	}

	public static void OnBought(int count)
	{
		int value = LoadCountStatic();
		PlayerPrefs.SetInt(COUNT_KEY, value + count);
		// Adds to the stored count instead of replacing it, then notifies listeners through the
		// shared Skill event.
		Skill.onSkillUpdated.Invoke();
	}

	protected override int LoadCount()
	{
		return LoadCountStatic();
	}

	protected override void SaveCount(int count)
	{
		PlayerPrefs.SetInt(COUNT_KEY, count);
	}

	protected override bool IsAvailable_private()
	{
		return IsAvailable();
	}

	protected override List<float> GetDurations_private()
	{
		return durations;
	}

	public static int GetLevel()
	{
		return PlayerPrefs.GetInt(LEVEL_KEY, 1);
	}

	protected override int GetLevel_private()
	{
		return GetLevel();
	}

	protected override void SaveLevel()
	{
		PlayerPrefs.SetInt(LEVEL_KEY, Level);
	}

	protected override int LevelUpPrice()
	{
		// From Level 9 upward no price exists, and -1 marks the maximum level.
		if (prices.Count <= Level)
		{
			return -1;
		}
		return prices[Level];
	}

	protected override float NextLevelDurationUpgrade()
	{
		if (Level >= durations.Count)
		{
			return -1f;
		}
		// Example: at Level 1 this gives 3 - 2 = 1 extra second. Level must be at least 1.
		return durations[Level] - durations[Level - 1];
	}

	public override void BuyNextLevel()
	{
		base.BuyNextLevel();
		// Checked after the base call: once no further price exists and game services are
		// connected, the achievement is unlocked.
		if (LevelUpPrice() < 0 && Singleton<UM_GameServiceManager>.Instance.IsConnected)
		{
			Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("MaxSlowmotion");
		}
	}

	protected override void Start()
	{
		base.Start();
		if (TimeUtils.Instance == null)
		{
			Project.Template.ExtentionsGameObject.LogError(gameObject, "timeUtils is null");
		}
	}

	protected override void OnActivated()
	{
		base.OnActivated();
		onInDeactivationActivated = false;
	}

	protected override void OnInvoking(float precent)
	{
		base.OnInvoking(precent);
		float elapsed = GetTime() - startTime;
		// Ramps over 0.4 s at each end. Example with timeScale 0.5 and duration 3: elapsed 0.2
		// gives 1 - 0.5*0.5 = 0.75, elapsed 1.5 gives 0.5, and elapsed 2.8 gives 0.5 + 0.2/0.4*0.5
		// = 0.75.
		float scale = elapsed < startSmoothTime ? (1f - elapsed / startSmoothTime * (1f - timeScale)) : elapsed > GetDuration() - endSmoothTime ? (timeScale + (elapsed - (GetDuration() - endSmoothTime)) / endSmoothTime * (1f - timeScale)) : timeScale;
		// Fires onInDeactivation once, 0.25 s before the end; OnActivated resets the flag.
		if (elapsed > GetDuration() - deactivateSoundDuration && !onInDeactivationActivated)
		{
			onInDeactivationActivated = true;
			if (onInDeactivation != null)
			{
				onInDeactivation.Invoke();
			}
		}
		TimeUtils.Instance.timeScale = scale;
		if (elapsed >= GetDuration())
		{
			TimeUtils.Instance.timeScale = 1f;
		}
	}
}
