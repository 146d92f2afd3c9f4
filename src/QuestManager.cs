/*
 * Owns the quest set and its UI. A static dictionary holds one instance of each quest type,
 * deserialized from PlayerPrefs JSON or created fresh. The active list is a comma-separated key
 * string parsed into entries of that dictionary. Init copies each active quest's amounts into the
 * QuestActor and image at the same position. LevelDone feeds a completed level's progress to every
 * active quest, updates the actors' targets and raises one of two events. GetReward claims a quest
 * by index and refreshes the display.
 */
using System.Collections.Generic;
using HeavyDutyInspector;
using Pathfinding.Serialization.JsonFx;
using Project.Template;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class QuestManager : MonoBehaviour
{
	const string ACTIVE_QUESTS_KEY = "active_quests";
	const char QUEST_DIVIDER = ',';

	[ReorderableArray]
	public Image[] questImages;

	public Sprite starsTexture;
	public Sprite seedsTexture;
	public Sprite withoutDeath;

	[ReorderableArray]
	public QuestActor[] questActors;

	public UnityEvent onQuestCompleted;
	public UnityEvent onNoQuestCompleted;

	static string[] DEFAULT_ACTIVE_QUEST_KEYS = new string[]
	{
		QuestStars.KEY,
		QuestSeeds.KEY,
		QuestWithoutDeath.KEY
	};

	/// <summary>
	/// Built once and shared by every QuestManager because the backing field is static. A missing
	/// PlayerPrefs string falls back to a freshly serialized default quest.
	/// </summary>
	Dictionary<string, Quest> QuestCollection
	{
		get
		{
			if (questCollection == null)
			{
				Dictionary<string, Quest> collection = new Dictionary<string, Quest>();

				string questStars = PlayerPrefs.GetString(QuestStars.KEY, JsonWriter.Serialize(new QuestStars()));
				string questSeeds = PlayerPrefs.GetString(QuestSeeds.KEY, JsonWriter.Serialize(new QuestSeeds()));
				string questWithoutDeath = PlayerPrefs.GetString(QuestWithoutDeath.KEY, JsonWriter.Serialize(new QuestWithoutDeath()));

				collection.Add(QuestStars.KEY, JsonReader.Deserialize<QuestStars>(questStars));
				collection.Add(QuestSeeds.KEY, JsonReader.Deserialize<QuestSeeds>(questSeeds));
				collection.Add(QuestWithoutDeath.KEY, JsonReader.Deserialize<QuestWithoutDeath>(questWithoutDeath));

				questCollection = collection;
			}

			return questCollection;
		}
	}

	bool inited = false;

	void Awake()
	{
		Init();
	}

	static Dictionary<string, Quest> questCollection = null;

	List<Quest> activeQuests;

	public void CheckLevelData(LevelDataTransfer data)
	{
		if (data != null && data.Completed)
		{
			LevelDone(data.levelName);
		}
	}

	/// <summary>
	/// questImages and questActors are indexed by position, so each needs at least as many entries
	/// as there are active quests. Only the first call does the work, since inited is set
	/// afterwards in every case.
	/// </summary>
	public void Init()
	{
		if (!inited)
		{
			int index = 0;
			foreach (Quest quest in GetActiveQuests())
			{
				if (quest is QuestStars) questImages[index].sprite = starsTexture;
				if (quest is QuestSeeds) questImages[index].sprite = seedsTexture;
				if (quest is QuestWithoutDeath) questImages[index].sprite = withoutDeath;

				questActors[index].count = quest.CurrentAmount;
				questActors[index].maxCount = quest.TargetAmount;
				// A zero target shows an empty bar instead of dividing by zero.
				questActors[index].progress.fillAmount = quest.TargetAmount == 0 ? 0 : (float) quest.CurrentAmount / quest.TargetAmount;
				questActors[index].targetCount = quest.CurrentAmount;
				questActors[index].title = quest.GetTitle();

				questActors[index].targetFillAmount = questActors[index].progress.fillAmount;
				index++;
			}
		}

		inited = true;
	}

	public int CountOfCompletedQuests()
	{
		int count = 0;
		foreach (Quest quest in GetActiveQuests())
		{
			if (quest.IsCompleted)
			{
				count++;
			}
		}

		return count;
	}

	string GenerateActiveQuestsData(List<Quest> quests)
	{
		string data = string.Empty;
		foreach (Quest quest in quests)
		{
			data += quest.Key() + QUEST_DIVIDER;
		}

		// Drops the trailing divider, turning "Quest_Stars,Quest_Seeds,Quest_Without_Death," into
		// the stored form. This expects at least one quest.
		data = data.Remove(data.Length - 1);

		return data;
	}

	List<Quest> ParseQuests(string data)
	{
		List<Quest> quests = new List<Quest>();
		string[] keys = data.Split(QUEST_DIVIDER);
		foreach (string key in keys)
		{
			gameObject.Log(key);
			// Each key must exist in QuestCollection, or the lookup throws KeyNotFoundException.
			quests.Add(QuestCollection[key]);
		}

		return quests;
	}


	public List<Quest> GetActiveQuests()
	{
		if (activeQuests == null)
		{
			string data = PlayerPrefs.GetString(ACTIVE_QUESTS_KEY, null);
			// With no stored list, the default quests are loaded and their keys joined, then
			// parsed back like stored data.
			if (string.IsNullOrEmpty(data))
			{
				List<Quest> questsList = new List<Quest>();
				foreach (string key in DEFAULT_ACTIVE_QUEST_KEYS)
				{
					QuestCollection[key].Load();
					questsList.Add(QuestCollection[key]);
				}

				data = GenerateActiveQuestsData(questsList);
			}

			activeQuests = ParseQuests(data);
		}

		return activeQuests;
	}

	void LevelDone(string levelName)
	{
		Progress progress = ProgressSaver.Load(levelName);
		bool anyCompleted = false;

		Init();

		foreach (Quest quest in GetActiveQuests())
		{
			quest.OnLevelDone(progress);

			// The flag records whether any quest is complete now, including quests that were
			// already complete before this level.
			anyCompleted = anyCompleted || quest.IsCompleted;
		}

		UpdateUI();

		if (anyCompleted && onQuestCompleted != null)
		{
			onQuestCompleted.Invoke();
		}

		if (!anyCompleted && onNoQuestCompleted != null)
		{
			onNoQuestCompleted.Invoke();
		}
	}

	void UpdateUI()
	{
		int count = 0;
		foreach (Quest quest in GetActiveQuests())
		{
			if (quest.IsCompleted)
			{
				questActors[count].targetFillAmount = 1;
				// Completed quests show a full bar and count even when the amount exceeds the
				// target.
				questActors[count].targetCount = questActors[count].maxCount;
			}
			else
			{
				questActors[count].targetFillAmount = (float) quest.CurrentAmount / quest.TargetAmount;
				questActors[count].targetCount = quest.CurrentAmount;
			}

			questActors[count].maxCount = quest.TargetAmount;

			count++;
		}
	}

	public void GetReward(int questIndex)
	{
		GetActiveQuests()[questIndex].GetReward();

		Init();
		UpdateUI();
	}
}
