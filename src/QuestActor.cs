/*
 * Animates one quest row. Update eases the shown count and fill bar toward the targets
 * QuestManager sets and writes "count/max" into the title format. It raises
 * onQuestCompletedAnimationDone once the count reaches the maximum. The reward actions are
 * forwarded to QuestManager by questIndex.
 */
using Project.Template;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using I2.Loc;

public class QuestActor : MonoBehaviour
{
	[Space]
	public float smooth = 2f;

	[Space]
	public Text		text;
	public string 	divider = "/";
	public Image	progress;

	public UnityEvent onQuestCompletedAnimationDone;

	[Space]
	public QuestManager 	questManager;
	public int 				questIndex;

	[HideInInspector]
	public float	targetFillAmount;

	[HideInInspector]
	public float	count;

	[HideInInspector]
	public int 		maxCount;

	[HideInInspector]
	public int 		targetCount;

	[HideInInspector]
	public string 	title;

	bool	isSecondUpdate = false;
	bool 	onQuestCompletedInvoked = false;

	void Update()
	{
		// The first Update only sets the flag, so easing starts on the second frame. Unscaled time
		// keeps it moving while timeScale is 0.
		if (isSecondUpdate)
		{
			count = Mathf.Lerp(count, targetCount, Time.unscaledDeltaTime * smooth);
			// For example, count 2.6 with maxCount 5 shows as "3/5" in the title's {0}.
			text.text = string.Format(title, string.Empty + Mathf.RoundToInt(count) + divider + maxCount);
			progress.fillAmount = Mathf.Lerp(progress.fillAmount, targetFillAmount, Time.unscaledDeltaTime * smooth);


			// Lerp only approaches its target, so the 0.01 tolerance lets the count qualify. The
			// event fires at most once per instance.
			if (count >= maxCount - 0.01f && maxCount > 0 && onQuestCompletedAnimationDone != null && !onQuestCompletedInvoked)
			{
				onQuestCompletedAnimationDone.Invoke();
				onQuestCompletedInvoked = true;
			}
		}

		isSecondUpdate = true;
	}

	public void GetReward()
	{
		questManager.GetReward(questIndex);
	}

	public void SetButtonGetRewardText(Text text)
	{
		text.text = string.Format(LocalizationManager.GetTermTranslation("UI_DIALOG_QUESTS_GET_REWARD"), questManager.GetActiveQuests()[questIndex].CalculateReward());
	}

	public void SetReceivedRewardText(Text text)
	{
		text.text = string.Format(LocalizationManager.GetTermTranslation("UI_DIALOG_RECEIVED_COINS"), questManager.GetActiveQuests()[questIndex].CalculateReward());
	}
}
