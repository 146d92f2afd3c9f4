/// <summary>
/// Builds a fixed set of key strings, one per setting name, by passing each name once through
/// FirebaseInit.FirebaseKeyFormat. Being static readonly, they are computed when the class is first
/// touched and then shared unchanged by every reader.
/// </summary>
public class MonetizationConfigs
{
    public static readonly string REWARDED_VIDEO_COINS_REWARD = FirebaseInit.FirebaseKeyFormat("rewarded_video_coins_reward");
    public static readonly string SEED_OF_LIGHT_COINS = FirebaseInit.FirebaseKeyFormat("seed_of_light_coins");
    public static readonly string LEVEL_COMPLETION_STATIC_REWARD = FirebaseInit.FirebaseKeyFormat("level_completion_static_reward");
    public static readonly string DAILY_REWARD = FirebaseInit.FirebaseKeyFormat("daily_reward");
    public static readonly string DAILY_REWARD_AD = FirebaseInit.FirebaseKeyFormat("daily_reward_ad");
    public static readonly string CHAPTER_II_PRICE = FirebaseInit.FirebaseKeyFormat("chapter_ii_price");
    public static readonly string CHAPTER_III_PRICE = FirebaseInit.FirebaseKeyFormat("chapter_iii_price");
}
