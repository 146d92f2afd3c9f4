/*
 * Speed-up skill built like SkillSlowmotion, with its own PlayerPrefs keys and achievement. On
 * activation it snapshots the movement values of each listed engine. Each OnInvoking frame then
 * sets them to the snapshot times an eased factor while draining the power bar. The x factor
 * scales speed and the x smoothing values, and the y factor scales power and the y smoothing
 * values.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class SkillSpeedUp : Skill
{
	/// <summary>
	/// Engine values captured at activation. Scaling always starts from these, so the factors of
	/// successive frames don't compound.
	/// </summary>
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
		// At Level 1 the next upgrade costs 300. From Level 9 upward no price exists, and -1 is
		// returned.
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
		// At Level 1 this gives 3 - 2 = 1 extra second, and it gives -1 once the list runs out.
		return durations[Level] - durations[Level - 1];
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
		// Instance is set in Start and never cleared here, so it points at the most recently
		// started SkillSpeedUp.
		Instance = this;
	}

	protected override void OnActivated()
	{
		base.OnActivated();
		onInDeactivationActivated = false;
		// Snapshots are rebuilt on each activation, so they hold the engine values from just
		// before this run. Only engines in the list at this moment are scaled.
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
		// Ramps from 1 to scale over the first 0.4 s and back over the last 0.4 s. Example with
		// scale 1.5 and duration 4: x 0.2 gives 1 + 0.5*0.5 = 1.25, x 2 gives 1.5, and x 3.8 gives
		// 1.5 + 0.5*(-0.5) = 1.25.
		return x < startSmoothTime ? (1f + x / startSmoothTime * (scale - 1f)) : (x > GetDuration() - endSmoothTime ? (scale + (x - (GetDuration() - endSmoothTime)) / endSmoothTime * (1f - scale)) : scale);
	}

	protected override void OnInvoking(float precent)
	{
		base.OnInvoking(precent);
		float elapsed = GetTime() - startTime;
		float x = GetScale(elapsed, scaleX);
		float y = GetScale(elapsed, scaleY);
		if (powerbar)
		{
			if (isNoBoosts)
			{
				// The bar drains linearly with elapsed/duration, starting from MIN_POWERBAR when
				// isNoBoosts is set and from full otherwise.
				powerbar.fillAmount = MIN_POWERBAR - elapsed / GetDuration();
			}
			else
			{
				powerbar.fillAmount = 1f - elapsed / GetDuration();
			}
		}
		if (elapsed > GetDuration() - deactivateSoundDuration && !onInDeactivationActivated)
		{
			onInDeactivationActivated = true;
			if (onInDeactivation != null)
			{
				onInDeactivation.Invoke();
			}
		}
		// Applied every frame from the snapshot; at or past the end, the engines get their
		// snapshot values back.
		Multiply(x, y);
		if (elapsed >= GetDuration())
		{
			Multiply(1f, 1f);
		}
	}

	private void Multiply(float x, float y)
	{
		// Assigns instead of multiplying the current values, so each call sets every engine to its
		// snapshot times the factor.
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
