/*
 * Sums and looks up saved level progress per chapter, keyed by the description strings of the
 * three chapter LeaderboardId values. LoadChapterSceneNames maps a chapter string to its level
 * array, and the score, all-scene and membership methods all go through it. The score methods run
 * a ValidateUtils check on each level, then add the bestScore from that level's ProgressSaver
 * record.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChapterUtils
{
    /// <summary>
    /// Each chapter total is already rounded, so the sum is a whole number.
    /// </summary>
    public static float LoadAllChaptersScore(GameObject gameObject)
    {
        var one = LoadChapterScore(gameObject, LeaderboardId.Chapter1.ToDescriptionString());
        var two = LoadChapterScore(gameObject, LeaderboardId.Chapter2.ToDescriptionString());
        var three = LoadChapterScore(gameObject, LeaderboardId.Chapter3.ToDescriptionString());

        return one + two + three;
    }

    public static float LoadChapterScore(GameObject gameObject, string leaderboardId)
    {
        float score = 0;
        // The id must equal one of the three chapter strings; any other value yields null from
        // LoadChapterSceneNames.
        var sceneNames = LoadChapterSceneNames(leaderboardId);
        foreach (string sceneName in sceneNames)
        {
            ValidateUtils.Validate(gameObject, sceneName);
            var progress = ProgressSaver.Load(sceneName);
            score += progress.bestScore;
        }
        // Rounding is done once on the chapter sum, not per level: bests of 10.4 and 20.4 give
        // 30.8, which rounds to 31.
        score = Mathf.RoundToInt(score);
        return score;
    }

    public static string[] LoadAllChaptersSceneNames()
    {
        var list = new List<string>();
        list.AddRange(LoadChapterSceneNames(LeaderboardId.Chapter1.ToDescriptionString()));
        list.AddRange(LoadChapterSceneNames(LeaderboardId.Chapter2.ToDescriptionString()));
        list.AddRange(LoadChapterSceneNames(LeaderboardId.Chapter3.ToDescriptionString()));
        // The result lists chapter one's levels, then chapter two's, then chapter three's, each in
        // its Levels array order.
        return list.ToArray();
    }

    public static string[] LoadChapterSceneNames(string leaderboardId)
    {
        // Matching uses exact, case-sensitive string equality against each chapter's description.
        if (LeaderboardId.Chapter1.ToDescriptionString().Equals(leaderboardId))
        {
            return Levels.CHAPTER_ONE_LEVELS;
        }
        if (LeaderboardId.Chapter2.ToDescriptionString().Equals(leaderboardId))
        {
            return Levels.CHAPTER_TWO_LEVELS;
        }
        if (LeaderboardId.Chapter3.ToDescriptionString().Equals(leaderboardId))
        {
            return Levels.CHAPTER_THREE_LEVELS;
        }
        // Reached for null or any string that matches none of the three chapters.
        return null;
    }

    public static bool IsLevelFromChapter(string levelName, LeaderboardId chapterId)
    {
        // Linear scan over the chapter's level names, returning on the first exact match.
        foreach (var sceneName in LoadChapterSceneNames(chapterId.ToDescriptionString()))
        {
            if (sceneName.Equals(levelName))
            {
                return true;
            }
        }
        return false;
    }
}
