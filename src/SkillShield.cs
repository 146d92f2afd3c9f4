/*
 * The shield skill. Its availability, level and charge count live in PlayerPrefs, and it reports
 * remaining time through the animator float BeShieldTime. Level N lasts durations[N-1] seconds.
 * prices[Level] is the cost of moving from Level to Level+1, so level 1 costs 400, level 2 costs
 * 800 and level 3 returns -1, which the base class treats as maxed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkillShield : Skill
{
    public static List<float> durations = new List<float>()
    {
        1.0f,
        2.0f,
        3.0f
    };
    public static List<int> prices = new List<int>()
    {
        0,
        400,
        800
    };

    private const string IS_AVAILABLE_KEY = "IS_SHIELD_AVAILABLE";
    private const string LEVEL_KEY = "SHIELD_LEVEL";
    private const string COUNT_KEY = "SHIELD_COUNT";

    public static bool IsAvailable()
    {
        // Availability is stored as 1 or 0, and a missing key counts as unavailable.
        return PlayerPrefs.GetInt(IS_AVAILABLE_KEY, 0) == 1;
    }

    public static void SetAvailable(bool value)
    {
        PlayerPrefs.SetInt(IS_AVAILABLE_KEY, (value ? 1 : 0));
    }

    protected override int LoadCount()
    {
        return PlayerPrefs.GetInt(COUNT_KEY, 0);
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

    protected override string GetAnimatorVariable()
    {
        return "BeShieldTime";
    }

    public static int GetLevel()
    {
        // A missing key gives level 1, matching the base class default.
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
        // Reaching the end of the price list signals max level with -1.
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
            return -1;
        }
        // Each level gives 1 second more; from level 3 on it returns -1.
        return durations[Level] - durations[Level - 1];
    }
}
