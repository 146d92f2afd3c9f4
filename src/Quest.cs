/*
 * Base for repeating quests: subclasses add progress from each finished level. Once the amount
 * reaches the target, claiming the reward raises the quest level and sets a larger target. Level,
 * amount and target are stored as PlayerPrefs ints under the subclass key.
 */
using UnityEngine;

[System.Serializable]
public abstract class Quest
{
	protected const int QUEST_DEFAULT_LEVEL = 1;

	const string LEVEL_KEY = "level_";
	const string CURRENT_AMOUNT_KEY = "currentAmount_";
	const string TARGET_AMOUNT_KEY = "targetAmount_";
	protected int currentLevel = QUEST_DEFAULT_LEVEL;
	protected int currentAmount;
	protected int targetAmount;

	public int CurrentLevel
	{
		get
		{
			return currentLevel;
		}
	}

	public int CurrentAmount
	{
		get
		{
			return currentAmount;
		}
	}

	public int TargetAmount
	{
		get
		{
			return targetAmount;
		}
	}

	public bool IsCompleted
	{
		get
		{
			// A target of zero counts as completed at once.
			return currentAmount >= targetAmount;
		}
	}

	public abstract string Key();
	public abstract string GetTitle();

	public virtual void OnLevelDone(Progress progress)
	{
		IncreaseData(progress);
		Save();
	}

	public virtual void GetReward()
	{
		if (IsCompleted)
		{
			Wallet.AddCoins(CalculateReward());

			// The level is raised before the target is recomputed, so the new target uses the next
			// level: for QuestSeeds it goes from 5 to 10.
			currentLevel++;
			currentAmount = 0;
			targetAmount = CalculateTargetAmount();

			Save();
		}
	}

	protected abstract void IncreaseData(Progress progress);

	public abstract int CalculateReward();

	protected abstract int CalculateTargetAmount();

	public virtual void Load()
	{
		currentLevel = PlayerPrefs.GetInt(LEVEL_KEY + Key(), QUEST_DEFAULT_LEVEL);
		currentAmount = PlayerPrefs.GetInt(CURRENT_AMOUNT_KEY + Key(), 0);
		// Evaluated after currentLevel is loaded, so a missing target falls back to the formula
		// for the stored level.
		targetAmount = PlayerPrefs.GetInt(TARGET_AMOUNT_KEY + Key(), CalculateTargetAmount());
	}

	protected virtual void Save()
	{
		PlayerPrefs.SetInt(LEVEL_KEY + Key(), CurrentLevel);
		PlayerPrefs.SetInt(CURRENT_AMOUNT_KEY + Key(), CurrentAmount);
		PlayerPrefs.SetInt(TARGET_AMOUNT_KEY + Key(), TargetAmount);
	}
}
