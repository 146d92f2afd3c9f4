// Stand-in for the Appodeal Unity plugin (AppodealAds.Unity.Api): not the real SDK. No ads are fetched or shown;
// each call that would reach the ad network prints one line. initialize with auto-cache "loads" the cached types
// (Loaded callbacks), show plays the registered listeners in the SDK's order, and the ad is cached again after it
// closes. NON_SKIPPABLE_VIDEO is the SDK's shared video type (128): its show raises both the non-skippable and the
// rewarded video listeners. SDK state lives as long as the process, like the game's own AppodealSDKInited flag.
// Stand-in-only: FailToLoad (host switch, cleared on Host.Reset) makes every load fail: FailedToLoad callbacks and
// isLoaded false, so the game's fallback path can be followed.
using System;
using AppodealAds.Unity.Common;
using UnityEngine;

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 3;
        public const int NON_SKIPPABLE_VIDEO = 128;

        public enum LogLevel
        {
            None,
            Verbose
        }

        /// <summary>Stand-in-only host switch: while true, ads fail to load. Cleared by Host.Reset.</summary>
        public static bool FailToLoad;

        private static int autoCache;
        private static int cached;
        private static IInterstitialAdListener interstitialListener;
        private static INonSkippableVideoAdListener nonSkippableListener;
        private static IRewardedVideoAdListener rewardedListener;

        static Appodeal()
        {
            Host.OnReset += () => FailToLoad = false;
        }

        public static void initialize(string appKey, int adTypes)
        {
            Console.WriteLine("[Appodeal] initialize types=" + adTypes);
            cached |= adTypes & autoCache;
            Load(adTypes & autoCache);
        }

        private static void Load(int adTypes)
        {
            if ((adTypes & INTERSTITIAL) != 0)
            {
                if (FailToLoad) interstitialListener?.onInterstitialFailedToLoad();
                else interstitialListener?.onInterstitialLoaded(false);
            }
            if ((adTypes & NON_SKIPPABLE_VIDEO) != 0)
            {
                if (FailToLoad)
                {
                    nonSkippableListener?.onNonSkippableVideoFailedToLoad();
                    rewardedListener?.onRewardedVideoFailedToLoad();
                }
                else
                {
                    nonSkippableListener?.onNonSkippableVideoLoaded();
                    rewardedListener?.onRewardedVideoLoaded();
                }
            }
        }

        public static void disableNetwork(string network)
        {
            Console.WriteLine("[Appodeal] disableNetwork " + network);
        }

        public static void disableLocationPermissionCheck()
        {
        }

        public static void setAutoCache(int adTypes, bool autoCache)
        {
            Appodeal.autoCache = autoCache ? Appodeal.autoCache | adTypes : Appodeal.autoCache & ~adTypes;
        }

        public static void setLogLevel(LogLevel logging)
        {
        }

        public static string getPluginVersion()
        {
            return "stand-in";
        }

        public static bool isLoaded(int adTypes)
        {
            return !FailToLoad && adTypes != 0 && (cached & adTypes) == adTypes;
        }

        public static bool show(int adTypes, string placement)
        {
            bool loaded = isLoaded(adTypes);
            Console.WriteLine("[Appodeal] show types=" + adTypes + " placement=" + placement + (loaded ? string.Empty : " -> not loaded"));
            if (!loaded)
                return false;
            if ((adTypes & INTERSTITIAL) != 0)
            {
                interstitialListener?.onInterstitialShown();
                interstitialListener?.onInterstitialClosed();
            }
            if ((adTypes & NON_SKIPPABLE_VIDEO) != 0)
            {
                nonSkippableListener?.onNonSkippableVideoShown();
                nonSkippableListener?.onNonSkippableVideoFinished();
                nonSkippableListener?.onNonSkippableVideoClosed(true);
                rewardedListener?.onRewardedVideoShown();
                rewardedListener?.onRewardedVideoFinished(1, "reward");
                rewardedListener?.onRewardedVideoClosed(true);
            }
            Load(adTypes & autoCache);
            return true;
        }

        public static void trackInAppPurchase(double amount, string currency)
        {
            Console.WriteLine("[Appodeal] trackInAppPurchase " + amount + " " + currency);
        }

        // The game shows no banners, so banner callbacks are never raised.
        public static void setBannerCallbacks(IBannerAdListener listener)
        {
        }

        public static void setInterstitialCallbacks(IInterstitialAdListener listener)
        {
            interstitialListener = listener;
        }

        public static void setNonSkippableVideoCallbacks(INonSkippableVideoAdListener listener)
        {
            nonSkippableListener = listener;
        }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
        {
            rewardedListener = listener;
        }
    }

    public class UserSettings
    {
        public enum Gender
        {
            OTHER,
            MALE,
            FEMALE
        }

        public UserSettings setUserId(string id)
        {
            Console.WriteLine("[Appodeal] UserSettings userId=" + id);
            return this;
        }

        public UserSettings setGender(Gender gender)
        {
            Console.WriteLine("[Appodeal] UserSettings gender=" + gender);
            return this;
        }

        public UserSettings setAge(int age)
        {
            Console.WriteLine("[Appodeal] UserSettings age=" + age);
            return this;
        }
    }
}
