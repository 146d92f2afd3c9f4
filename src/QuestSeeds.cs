/*
 * Adds each finished level's progress.countOfCatchedLights. The target is 5 per quest level and
 * the reward is 100 plus 25 per level above 1, so level 3 needs 15 for 150.
 */
using UnityEngine;
using I2.Loc;

public class QuestSeeds : Quest
{
	public const string KEY = "Quest_Seeds";
	const int FIRST_REWARD = 100;
	const int FIRST_TARGET_AMOUNT = 5;

	public override string Key()
	{
		return KEY;
	}

	protected override void IncreaseData(Progress progress)
	{
		currentAmount += progress.countOfCatchedLights;
	}

	protected override int CalculateTargetAmount()
	{
		return FIRST_TARGET_AMOUNT * CurrentLevel;
	}

	public override int CalculateReward()
	{
		return FIRST_REWARD + 25 * (CurrentLevel - 1);
	}

	public override string GetTitle()
	{
		return LocalizationManager.GetTermTranslation("UI_DIALOG_QUESTS_SEEDS_TITLE");
	}
}
