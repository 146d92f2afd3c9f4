/*
 * Checks QuestManager with its three QuestActors. A level result passed through a
 * LevelDataTransfer advances quest counts, a reward pays coins and raises the quest level, and the
 * state comes back after Host.Reset. MakeQuests wires images, actors and events. LevelDone puts
 * the level's Progress into ProgressSaver's cache before creating the transfer object. Texts reads
 * each actor's label in quest order.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class QuestTests : GameTest
{
    /// <summary>
    /// Count calls of onQuestCompleted and onNoQuestCompleted.
    /// </summary>
    int completed, noneCompleted;

    public QuestTests()
    {
        Wallet.AddCoins(-Wallet.Coins);
    }

    QuestManager MakeQuests()
    {
        var actors = new QuestActor[3];
        var manager = Make<QuestManager>(m =>
        {
            m.questImages = new[] { Make<Image>(), Make<Image>(), Make<Image>() };
            m.questActors = actors;
            m.onQuestCompleted = new UnityEvent();
            m.onQuestCompleted.AddListener(() => completed++);
            m.onNoQuestCompleted = new UnityEvent();
            m.onNoQuestCompleted.AddListener(() => noneCompleted++);
            for (int i = 0; i < 3; i++)
            {
                // The copy gives each lambda its own index, since a C# for-loop variable is shared
                // by every closure made in the loop.
                int index = i;
                actors[i] = Make<QuestActor>(a => { a.text = Make<Text>(); a.progress = Make<Image>(); a.questManager = m; a.questIndex = index; });
            }
        });
        return manager;
    }

    // The level scene ("Scene", the active one) hands its LevelDataTransfer over; its saved result is in the cache.
    static LevelDataTransfer LevelDone(bool completed, int lights, int deaths)
    {
        // Time 50 and 4 lights in the level. The caught lights and deaths vary per call, and the
        // completed flag is set on the transfer after a frame.
        ProgressSaver.UpdateCache(new Progress { sceneName = "Scene", time = 50, totalCountOfLights = 4, countOfCatchedLights = lights, countOfDeath = deaths });
        var data = Make<LevelDataTransfer>();
        Frames(1);
        data.Completed = completed;
        return data;
    }

    static string[] Texts(QuestManager quests) => Array.ConvertAll(quests.questActors, a => a.text.text);

    [Fact]
    public void CompletedLevelAdvancesQuestsAndRewardMovesOn()
    {
        var quests = MakeQuests();
        var counter = Make<QuestCounter>(c => { c.questManager = quests; c.circle = Make<Image>(); });
        // 3 of 4 lights give 2 stars, 3 lights are caught and there are 0 deaths. This shows as
        // 2/3, 3/5 and 1/1.
        quests.CheckLevelData(LevelDone(true, 3, 0));
        Host.Run(3f);
        Assert.Equal(new[] { "Collect stars: 2/3", "Catch seeds of light: 3/5", "Finish levels without dying: 1/1" }, Texts(quests));
        // Only the third quest reached its target, so one completion fires and the counter reads
        // "1".
        Assert.Equal((1, 0, "1"), (completed, noneCompleted, counter.GetComponent<Text>().text));

        quests.questActors[2].GetReward();
        var quest = quests.GetActiveQuests()[2];
        // The reward pays 100 coins, raises the quest to level 2, resets its count to 0 and raises
        // its target from 1 to 2.
        Assert.Equal((100, 2, 0, 2), (Wallet.Coins, quest.CurrentLevel, quest.CurrentAmount, quest.TargetAmount));
        Host.Run(1f);
        // One second later the counter drops to "0".
        Assert.Equal("0", counter.GetComponent<Text>().text);

        // Quests made after Host.Reset load the saved state: the third quest now reads 0/2.
        Host.Reset();
        quests = MakeQuests();
        Host.Run(3f);
        Assert.Equal(new[] { "Collect stars: 2/3", "Catch seeds of light: 3/5", "Finish levels without dying: 0/2" }, Texts(quests));
    }

    [Fact]
    public void OnlyCompletedLevelsCountAndUnfinishedQuestPaysNothing()
    {
        var quests = MakeQuests();
        // The unfinished run adds nothing. The finished one has 1 light (1 star) and 2 deaths,
        // giving counts of 1, 1 and 0.
        quests.CheckLevelData(LevelDone(false, 4, 0));
        quests.CheckLevelData(LevelDone(true, 1, 2));
        // Only the completed run fires an event, and with no quest at its target that event is
        // onNoQuestCompleted.
        Assert.Equal((0, 1), (completed, noneCompleted));
        var active = quests.GetActiveQuests();
        Assert.Equal((1, 1, 0), (active[0].CurrentAmount, active[1].CurrentAmount, active[2].CurrentAmount));

        quests.GetReward(0);
        // Asking for a reward below the target pays nothing and leaves the level at 1.
        Assert.Equal((0, 1), (Wallet.Coins, active[0].CurrentLevel));

        quests.CheckLevelData(LevelDone(true, 4, 0));
        quests.GetReward(0);
        // 1 + 3 stars reach the target of 3. The reward pays 100, and level 2 has a target of 6.
        Assert.Equal((100, 2, 6), (Wallet.Coins, active[0].CurrentLevel, active[0].TargetAmount));
        // The next level's reward is 125.
        Assert.Equal(125, active[0].CalculateReward());
    }
}
