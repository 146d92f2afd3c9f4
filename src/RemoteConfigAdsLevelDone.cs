/*
 * Remote ad settings for the level-done screen, one RemoteEntityLevelAds per level, loaded through
 * RemoteConfigJson and looked up by level name.
 */
using System;
using System.Collections.Generic;

public class RemoteConfigAdsLevelDone : RemoteConfigJson<RemoteConfigAdsLevelDone.Data>
{
    public override string FirebaseKey
    {
        get
        {
            return FirebaseInit.FirebaseKeyFormat("ads_level_done_config_url");
        }
    }

    public override string FirebaseDefaultValue
    {
        get
        {
            return URL.All("Ads/Ads-Level-Done.json");
        }
    }

    protected override Data GenerateDefaultData()
    {
        Data data = new Data();
        data.version = "0";
        foreach (string levelName in Levels.LEVELS)
        {
            bool isBonusLevel = Levels.BONUS_LEVELS.ContainsKey(levelName);
            // By default ads are enabled with a certain interstitial; the after-reward chance is
            // certain only for bonus levels and zero for all others.
            RemoteEntityLevelAds remoteEntityLevelAds = new RemoteEntityLevelAds(levelName, Percentile.Always, isBonusLevel ? Percentile.Always : Percentile.Never, new RemoteEntityLevelAds.AdType[1] { RemoteEntityLevelAds.AdType.Interstitial }, true, true);
            data.ads.Add(remoteEntityLevelAds);
        }
        return data;
    }

    public RemoteEntityLevelAds Level(string levelName)
    {
        // Linear search that returns null when the level name has no entry.
        return this.data.ads.Find(x => x.levelName == levelName);
    }

    [Serializable]
    public class Data
    {
        public string version = "0";
        public List<RemoteEntityLevelAds> ads = new List<RemoteEntityLevelAds>();
    }
}
