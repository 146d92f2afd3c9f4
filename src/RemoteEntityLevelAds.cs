/*
 * One level's ad rules as stored in the remote JSON: whether ads are on, which ad types to use,
 * and the chances of showing after the level and after a reward.
 */
using System;

[Serializable]
public class RemoteEntityLevelAds
{
    public string levelName;
    public bool enabled;
    public AdType[] adTypes;
    public Percentile percentile;
    public Percentile percentileAfterReward;
    public bool nextOnFailure;

    public RemoteEntityLevelAds(string levelName, Percentile percentile, Percentile percentileAfterReward, AdType[] adTypes, bool enabled = true, bool nextOnFailure = true)
    {
        this.levelName = levelName;
        this.enabled = enabled;
        this.adTypes = adTypes;
        this.percentile = percentile;
        this.percentileAfterReward = percentileAfterReward;
        this.nextOnFailure = nextOnFailure;
    }

    public bool IsNeedToShow()
    {
        // enabled is checked first, so no roll is made when ads are off. The roll is kept in the
        // field, so repeated calls on this entity give the same answer.
        return this.enabled && this.percentile.CachedResult;
    }

    public bool IsNeedToShowAfterReward()
    {
        return this.enabled && this.percentileAfterReward.CachedResult;
    }

    [Serializable]
    public enum AdType
    {
        Interstitial,
        NonSkippableVideo,
    }
}
