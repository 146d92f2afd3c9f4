using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class SkillSpeedUp : Skill
{
	private class EngineData
	{
		public PlayerEngine engine;

		public float startPower;

		public float startSpeed;

		public float startxSmoothGoing;

		public float startxSmoothStopping;

		public float startySmoothFlying;

		public float startySmoothFalling;
	}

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

	private const string IS_AVAILABLE_KEY = "IS_SPEEDUP_AVAILABLE";

	private const string LEVEL_KEY = "SPEEDUP_LEVEL";

	private const string COUNT_KEY = "SPEEDUP_COUNT";

	public static SkillSpeedUp Instance;

	public List<PlayerEngine> engines;

	public float scaleX = 1.5f;

	public float scaleY = 1.5f;

	public UnityEvent onInDeactivation;

	public float deactivateSoundDuration = 0.25f;

	private List<EngineData> engineData = new List<EngineData>();

	private const float startSmoothTime = 0.4f;

	private const float endSmoothTime = 0.4f;

	private bool onInDeactivationActivated;

	public static bool IsAvailable()
	{
		return PlayerPrefs.GetInt("IS_SPEEDUP_AVAILABLE", 0) == 1;
	}

	public static void SetAvailable(bool value)
	{
		PlayerPrefs.SetInt("IS_SPEEDUP_AVAILABLE", value ? 1 : 0);
	}

	public static int LoadCountStatic()
	{
		return PlayerPrefs.GetInt("SPEEDUP_COUNT", 0);
	}

	public static void OnBought(int count)
	{
		int value = LoadCountStatic();
		PlayerPrefs.SetInt("SPEEDUP_COUNT", value + count);
		Skill.onSkillUpdated.Invoke();
	}

	protected override int LoadCount()
	{
		return LoadCountStatic();
	}

	protected override void SaveCount(int count)
	{
		PlayerPrefs.SetInt("SPEEDUP_COUNT", count);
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
		return PlayerPrefs.GetInt("SPEEDUP_LEVEL", 1);
	}

	protected override int GetLevel_private()
	{
		return GetLevel();
	}

	protected override void SaveLevel()
	{
		PlayerPrefs.SetInt("SPEEDUP_LEVEL", base.Level);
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
		if (LevelUpPrice() < 0 && SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.IsConnected)
		{
			SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("MaxSpeedUp");
		}
	}

	protected override void Start()
	{
		base.Start();
		Instance = this;
	}

	protected override void OnActivated()
	{
		base.OnActivated();
		onInDeactivationActivated = false;
		engineData.Clear();
		foreach (PlayerEngine engine in engines)
		{
			EngineData engineData = new EngineData();
			engineData.engine = engine;
			engineData.startPower = engine.power;
			engineData.startSpeed = engine.speed;
			engineData.startxSmoothGoing = engine.xSmoothGoing;
			engineData.startxSmoothStopping = engine.xSmoothStopping;
			engineData.startySmoothFlying = engine.ySmoothFlying;
			engineData.startySmoothFalling = engine.ySmoothFalling;
			this.engineData.Add(engineData);
		}
	}

	private float GetScale(float x, float scale)
	{
		float result = 0f;
		result = ((!(x < 0.4f)) ? ((!(x > GetDuration() - 0.4f)) ? scale : (scale + (x - (GetDuration() - 0.4f)) / 0.4f * (1f - scale))) : (1f + x / 0.4f * (scale - 1f)));
		return result;
	}

	protected override void OnInvoking(float precent)
	{
		base.OnInvoking(precent);
		float num = GetTime() - startTime;
		float x = GetScale(num, scaleX);
		float y = GetScale(num, scaleY);
		if ((bool)powerbar)
		{
			if (isNoBoosts)
			{
				powerbar.fillAmount = MIN_POWERBAR - num / GetDuration();
			}
			else
			{
				powerbar.fillAmount = 1f - num / GetDuration();
			}
		}
		if (num > GetDuration() - deactivateSoundDuration && !onInDeactivationActivated)
		{
			onInDeactivationActivated = true;
			if (onInDeactivation != null)
			{
				onInDeactivation.Invoke();
			}
		}
		Multiply(x, y);
		if (num >= GetDuration())
		{
			Multiply(1f, 1f);
		}
	}

	private void Multiply(float x, float y)
	{
		for (int i = 0; i < this.engineData.Count; i++)
		{
			EngineData engineData = this.engineData[i];
			PlayerEngine playerEngine = engineData.engine;
			playerEngine.power = engineData.startPower * y;
			playerEngine.speed = engineData.startSpeed * x;
			playerEngine.xSmoothGoing = engineData.startxSmoothGoing * x;
			playerEngine.xSmoothStopping = engineData.startxSmoothStopping * x;
			playerEngine.ySmoothFlying = engineData.startySmoothFlying * y;
			playerEngine.ySmoothFalling = engineData.startySmoothFalling * y;
		}
	}
}
