/*
 * Static tables of level names for each chapter and bonus-level settings, merged into the combined
 * LEVELS list and BONUS_LEVELS dictionary.
 */
using System.Collections.Generic;

public class Levels
{
    public static string[] CHAPTER_ONE_LEVELS = new string[]
    {
        //Chapter1
        "Born",
        "Begin",
        "New World",
        "My Way",
        "Be Stronger",
        "Survive",
        "Freliora",
        "Underground",
        "Monsters",
        "Enora",
        "Lorsaya",
        "Friend",
        "Dark",
        "Church",
        "Pirelius",
        "Shadal",
        "Sora",
        "Minefield",
        "Rotanis",
        "Bahamut",
    };
    
    public static string[] CHAPTER_TWO_LEVELS = new string[]
    {
        "Help",
        "Running",
        "Surprise",
        "Argda",
        "Fall",
        "Trap",
        "Rain",
        "Fanan",
        "Sump",
        "Tomb",
        "Caverna",
        "Gunan",
        "Garbage",
        "Furra",
        "Question",
        "Gotcha",
        "Sky",
        "Journey",
        "Chicken",
        "Serrougth",
        "Radonis",
        "Heart",
    };
    
    public static string[] CHAPTER_THREE_LEVELS = new string[]
    {
        
    };
    
    /// <summary>
    /// Static fields initialize in textual order, so this must stay below the chapter arrays. Moved
    /// above them, GenerateLevels would read null arrays.
    /// </summary>
    public static List<string> LEVELS = GenerateLevels();
    
    
    /// <summary>
    /// The cooldown is in seconds and coinsMultiplier scales a level's coin reward. The field
    /// defaults are always overwritten by the constructor.
    /// </summary>
    public class BonusLevelData
    {
        public int cooldown = 900;
        public float coinsMultiplier = 1.0f;

        public BonusLevelData(int cooldown, float coinsMultiplier)
        {
            this.cooldown = cooldown;
            this.coinsMultiplier = coinsMultiplier;
        }
    }
    
    public static Dictionary<string, BonusLevelData> CHAPTER_ONE_BONUS_LEVELS = new Dictionary<string, BonusLevelData>
    {
        { "Freliora", new BonusLevelData(15 * 60, 1.5f) },
        { "Lorsaya", new BonusLevelData(30 * 60, 2f) },
        { "Pirelius", new BonusLevelData(60 * 60, 2.5f) },
        { "Rotanis", new BonusLevelData(2 * 60 * 60, 3f) },
    };
    
    public static Dictionary<string, BonusLevelData> CHAPTER_TWO_BONUS_LEVELS = new Dictionary<string, BonusLevelData>
    {
        { "Argda", new BonusLevelData(30 * 60, 2f) },
        { "Fanan", new BonusLevelData(60 * 60, 2.5f) },
        { "Gunan", new BonusLevelData(4 * 60 * 60, 3.5f) },
        { "Gotcha", new BonusLevelData(12 * 60 * 60, 4f) },
        { "Serrougth", new BonusLevelData(24 * 60 * 60, 4.5f) },
    };
    
    public static Dictionary<string, BonusLevelData> CHAPTER_THREE_BONUS_LEVELS = new Dictionary<string, BonusLevelData>
    {
    };
    
    /// <summary>
    /// Must stay below the three chapter dictionaries for the same initialization-order reason as
    /// LEVELS.
    /// </summary>
    public static Dictionary<string, BonusLevelData> BONUS_LEVELS = GenerateBonusLevels();

    private static List<string> GenerateLevels()
    {
        var levels = new List<string>();
        
        levels.AddRange(CHAPTER_ONE_LEVELS);
        levels.AddRange(CHAPTER_TWO_LEVELS);
        levels.AddRange(CHAPTER_THREE_LEVELS);

        return levels;
    }
    
    private static Dictionary<string, BonusLevelData> GenerateBonusLevels()
    {
        var dictionary = new Dictionary<string, BonusLevelData>();

        foreach (var key in CHAPTER_ONE_BONUS_LEVELS.Keys)
        {
            // Dictionary.Add throws on a duplicate key, so a level name listed in two chapters'
            // bonus tables would make type initialization fail.
            dictionary.Add(key, CHAPTER_ONE_BONUS_LEVELS[key]);
        }
        
        foreach (var key in CHAPTER_TWO_BONUS_LEVELS.Keys)
        {
            dictionary.Add(key, CHAPTER_TWO_BONUS_LEVELS[key]);
        }
        
        foreach (var key in CHAPTER_THREE_BONUS_LEVELS.Keys)
        {
            dictionary.Add(key, CHAPTER_THREE_BONUS_LEVELS[key]);
        }
        
        return dictionary;
    }

    public static float BonusLevelCoinsMultiplier(string levelName)
    {
        // Non-bonus levels get the neutral multiplier 1.0, and bonus levels get their table value,
        // for example 2.5 for "Fanan".
        var multiplier = 1.0f;

        if (BONUS_LEVELS.ContainsKey(levelName))
        {
            multiplier = BONUS_LEVELS[levelName].coinsMultiplier;
        }

        return multiplier;
    }
}
