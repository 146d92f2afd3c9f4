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
		return PlayerPrefs.GetInt("IS_SLOWMOTION_AVAILABLE", 0) == 1;
	}

	public static void SetAvailable(bool value)
	{
		PlayerPrefs.SetInt("IS_SLOWMOTION_AVAILABLE", value ? 1 : 0);
	}

	public static int LoadCountStatic()
	{
		return PlayerPrefs.GetInt("SLOWMOTION_COUNT", 0);
	}

	public static void OnBought(int count)
	{
		int value = LoadCountStatic();
		PlayerPrefs.SetInt("SLOWMOTION_COUNT", value + count);
		Skill.onSkillUpdated.Invoke();
	}

	protected override int LoadCount()
	{
		return LoadCountStatic();
	}

	protected override void SaveCount(int count)
	{
		PlayerPrefs.SetInt("SLOWMOTION_COUNT", count);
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
		return PlayerPrefs.GetInt("SLOWMOTION_LEVEL", 1);
	}

	protected override int GetLevel_private()
	{
		return GetLevel();
	}

	protected override void SaveLevel()
	{
		PlayerPrefs.SetInt("SLOWMOTION_LEVEL", base.Level);
	}

	protected override int LevelUpPrice()
	{
		if (prices.Count <= base.Level)
		{
			return -1;
		}
		return prices[base.Level];
	}

	protected override float NextLevelDurationUpgrade()
	{
		if (base.Level >= durations.Count)
		{
			return -1f;
		}
		return durations[base.Level] - durations[base.Level - 1];
	}

	public override void BuyNextLevel()
	{
		base.BuyNextLevel();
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
			Project.Template.ExtentionsGameObject.LogError(base.gameObject, "timeUtils is null");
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
		float num = GetTime() - startTime;
		float num2 = 0f;
		num2 = ((!(num < 0.4f)) ? ((!(num > GetDuration() - 0.4f)) ? timeScale : (timeScale + (num - (GetDuration() - 0.4f)) / 0.4f * (1f - timeScale))) : (1f - num / 0.4f * (1f - timeScale)));
		if (num > GetDuration() - deactivateSoundDuration && !onInDeactivationActivated)
		{
			onInDeactivationActivated = true;
			if (onInDeactivation != null)
			{
				onInDeactivation.Invoke();
			}
		}
		TimeUtils.Instance.timeScale = num2;
		if (num >= GetDuration())
		{
			TimeUtils.Instance.timeScale = 1f;
		}
	}
}
