using System;
using Facebook.MiniJSON;
using UnityEngine;

public class AppTurboCampaign : Campaign
{   
    /// <summary>
    /// Becomes true only after the intent query has run. A match in the package loop returns
    /// without setting it, so every later call repeats the scan.
    /// </summary>
    bool CheckedPackages;
    bool IsTrackableCampaignCachedResult;
    
    protected override bool IsTrackableCampaign()
    {
        if (CheckedPackages)
        {
            return IsTrackableCampaignCachedResult;
        }

        return IsAppTurboUnlockable();
    }

    /// <summary>
    /// IsTrackableCampaign is evaluated twice here: once in base.Track to bump the counter, and
    /// once again to decide whether to raise onTrackable.
    /// </summary>
    protected override void Track()
    {
        base.Track();
        if (IsTrackableCampaign())
        {
            onTrackable?.Invoke();
        }
    }

    protected override bool TrackJustOnFirstLaunch()
    {
        return true;
    }
    

    bool IsAppTurboUnlockable()
    {
        // The names are lowercased so they can be compared to package names that are lowercased
        // too, which makes the match case-insensitive.
        string[] appTurboPackageNames = new string[]
        {
            "com.appturbo.appturboCA2015".ToLower(),
            "com.appturbo.appoftheday2015".ToLower(),
            "com.appturbo.appofthenight".ToLower(),
        };

        AndroidJavaClass packageManagerClass = new AndroidJavaClass("android.content.pm.PackageManager");
        AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject context =
            unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

        int GET_META_DATA = packageManagerClass.GetStatic<int>("GET_META_DATA");

        AndroidJavaObject packageManager = context.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject packages = packageManager.Call<AndroidJavaObject>("getInstalledApplications", GET_META_DATA);

        int len = packages.Call<int>("size");

        string packageName = null;
        for (int i = 0; i < len; ++i)
        {
            AndroidJavaObject pm = packages.Call<AndroidJavaObject>("get", i);
            // If reading one entry's packageName throws, it is logged and the loop moves on to the
            // next index.
            try
            {
                packageName = pm.Get<string>("packageName").ToLower();
                foreach (var appTurboPackageName in appTurboPackageNames)
                {
                    if (packageName.Equals(appTurboPackageName))
                    {
                        return true;
                    }
                }
            }
            catch
            {
                UnityEngine.Debug.Log("Skipping package with index: " + i);
            }
        }

        // Runs only when no installed package name matched. It asks the package manager which
        // activities would open the URI as a default VIEW target.
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
 
        string intentAction = intentClass.GetStatic<string>("ACTION_VIEW");
        int intentFlagActivityNewTask = intentClass.GetStatic<int>("FLAG_ACTIVITY_NEW_TASK");
        int matchDefaultOnly = packageManagerClass.GetStatic<int>("MATCH_DEFAULT_ONLY");
 
        AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", intentAction);
        intent.Call<AndroidJavaObject>("setFlags", intentFlagActivityNewTask);
        intent.Call<AndroidJavaObject>("setData", uriClass.CallStatic<AndroidJavaObject>("parse", "appturbo://check"));
 
        AndroidJavaObject list = packageManager.Call<AndroidJavaObject>("queryIntentActivities", intent, matchDefaultOnly);
        len = list.Call<int>("size");
        CheckedPackages = true;
        // Stores the result and returns it in one step. An empty activity list yields false.
        return IsTrackableCampaignCachedResult = len > 0;
    }
}
