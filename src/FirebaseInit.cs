/*
 * Sets up Firebase Remote Config once per run. It registers local default values and activates any
 * values already fetched. It then starts an asynchronous fetch whose continuation activates the
 * new values, records the bundle value as an analytics user property and notifies
 * onFirebaseRemoteConfigFetched. FirebaseKeyFormat builds the platform- and version-prefixed key
 * names.
 */
using System;
using System.Threading.Tasks;
using Firebase.Analytics;
using Firebase.RemoteConfig;
using UnityEngine;


public class FirebaseInit
{
    public const string FIREBASE_FORMAT_VERSION = "V1";
    private const string FIREBASE_BUNDLE = "remote_config_bundle";
    /// <summary>
    /// Set as soon as the fetch has started, not when it finishes, so a second call while the fetch
    /// is pending returns without starting another.
    /// </summary>
    private static bool isInited;
    
    public static string OS
    {
        get
        {
            return "android";
        }
    }
    
    /// <summary>
    /// For example, "_coins" and "coins" both become "android_V1_coins". The bundle key comes back
    /// unprefixed, and null or empty input gives null.
    /// </summary>
    public static string FirebaseKeyFormat(string key)
    {
        if(FIREBASE_BUNDLE == key)
            return FIREBASE_BUNDLE;
        if (string.IsNullOrEmpty(key))
            return null;
        return $"{OS}_{FIREBASE_FORMAT_VERSION}_{(key.StartsWith("_") ? key.Substring(1) : key)}";
    }

    /// <summary>
    /// Called from the fetch continuation with the finished task, on whatever thread the default
    /// task scheduler runs it.
    /// </summary>
    public static FirebaseRemoteConfigFetched onFirebaseRemoteConfigFetched = null;



    public static void InitRemoteConfig()
    {
        
        if (isInited)
            return;
        if(Initializer.Debug)
            FirebaseRemoteConfig.Settings = new ConfigSettings {IsDeveloperMode = true};





        var remoteConfigAdsLevelDone = new RemoteConfigAdsLevelDone();
        var remoteConfigRememberNotifications = new RemoteConfigRememberNotifications();

        // The collection initializer uses Add, so two equal keys here throw ArgumentException
        // before any default is registered, and so does a null key.
        var defaults = new System.Collections.Generic.Dictionary<string, object>
        {
            { FirebaseKeyFormat(FIREBASE_BUNDLE),  "local-V1" },
            { remoteConfigAdsLevelDone.FirebaseKey,  remoteConfigAdsLevelDone.FirebaseDefaultValue },
            { remoteConfigRememberNotifications.FirebaseKey,  remoteConfigRememberNotifications.FirebaseDefaultValue },
            { MonetizationConfigs.REWARDED_VIDEO_COINS_REWARD,  500 },
            { MonetizationConfigs.SEED_OF_LIGHT_COINS,  15 },
            { MonetizationConfigs.LEVEL_COMPLETION_STATIC_REWARD,  150 },
            { MonetizationConfigs.CHAPTER_II_PRICE,  10000 },
            { MonetizationConfigs.CHAPTER_III_PRICE,  30000 },
            { MonetizationConfigs.DAILY_REWARD, 300 },
            { MonetizationConfigs.DAILY_REWARD_AD, 600 },
        };

        FirebaseRemoteConfig.SetDefaults(defaults);
        // Activating before the fetch lets values fetched in an earlier session take effect right
        // away.
        FirebaseRemoteConfig.ActivateFetched();

        FirebaseRemoteConfig.FetchAsync().ContinueWith((Task result) =>
        {
            try
            {
                if (Initializer.Debug)
                {
                    Debug.Log("Firebase remote config fetching: IsCanceled  = " + result.IsCanceled);
                    Debug.Log("Firebase remote config fetching: IsCompleted = " + result.IsCompleted);
                    Debug.Log("Firebase remote config fetching: IsFaulted   = " + result.IsFaulted);
                }

                // IsCompleted is also true for faulted and canceled tasks, so this branch runs for
                // every finished fetch.
                if (result.IsCompleted)
                {
                    FirebaseRemoteConfig.ActivateFetched();

                    // Reads with the raw bundle key, which matches the default's key because
                    // FirebaseKeyFormat leaves that key unprefixed.
                    FirebaseAnalytics.SetUserProperty(FIREBASE_BUNDLE,
                        FirebaseRemoteConfig.GetValue(FIREBASE_BUNDLE).StringValue);

                    if (Initializer.Debug)
                    {
                        Debug.Log("Firebase remote config remote_config_bundle " +
                                  FirebaseRemoteConfig.GetValue(FIREBASE_BUNDLE).StringValue);
                        Debug.Log("Firebase remote config Reward Key   = " +
                                  MonetizationConfigs.REWARDED_VIDEO_COINS_REWARD);
                        Debug.Log("Firebase remote config Reward Value = " +
                                  FirebaseRemoteConfig.GetValue(MonetizationConfigs.REWARDED_VIDEO_COINS_REWARD)
                                      .StringValue);
                        Debug.Log("Firebase remote urls: " +
                                  FirebaseRemoteConfig
                                      .GetValue(new RemoteConfigRememberNotifications().FirebaseKey)
                                      .StringValue);
                    }
                }

                // Subscribers get the task even when it failed and must check its state. An
                // exception they throw is caught and logged below.
                onFirebaseRemoteConfigFetched?.Invoke(result);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        });

        isInited = true;
    }

    public delegate void FirebaseRemoteConfigFetched(Task result);
}
