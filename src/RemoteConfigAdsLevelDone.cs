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

    protected override RemoteConfigAdsLevelDone.Data GenerateDefaultData()
    {
        RemoteConfigAdsLevelDone.Data data = new RemoteConfigAdsLevelDone.Data();
        data.version = "0";
        using (List<string>.Enumerator enumerator = Levels.LEVELS.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                string current = enumerator.Current;
                bool flag = Levels.BONUS_LEVELS.ContainsKey(current);
                RemoteEntityLevelAds remoteEntityLevelAds = new RemoteEntityLevelAds(current, Percentile.Always, flag ? Percentile.Always : Percentile.Never, new RemoteEntityLevelAds.AdType[1] { RemoteEntityLevelAds.AdType.Interstitial }, true, true);
                data.ads.Add(remoteEntityLevelAds);
            }
        }
        return data;
    }

    public RemoteEntityLevelAds Level(string levelName)
    {
        return this.data.ads.Find((Predicate<RemoteEntityLevelAds>)(x => x.levelName == levelName));
    }

    [Serializable]
    public class Data
    {
        public string version = "0";
        public List<RemoteEntityLevelAds> ads = new List<RemoteEntityLevelAds>();
    }
}
