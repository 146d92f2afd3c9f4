/*
 * Checks remote config: defaults under android V1 keys, and downloaded notification configs
 * replacing cached ones. When a base URL fails or never answers, the download falls back to the
 * next base. Serve runs a local HTTP server on a background thread that records request paths.
 * InitConfig resets FirebaseInit and blocks until its fetch callback fires, so it must run before
 * the components that read the config. Notifications builds the config JSON that the notification
 * tests also use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Firebase.RemoteConfig;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class RemoteConfigTests : GameTest
{
    // A local config server: answers the given paths, 404 for the rest, and notes each path asked for.
    internal static HttpListener Serve(Dictionary<string, string> files, List<string> requests, out string url)
    {
        // The download's continuations need pool threads while the test holds one: without spare threads they
        // wait for the pool to grow (~0.5 s), past the game's 5 s timeout on the paced engine clock.
        ThreadPool.SetMinThreads(8, 8);
        // Binding port 0 lets the OS pick a free port. The probe is stopped so HttpListener can
        // take that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        var listener = new HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();
        // A background thread does not keep the process alive.
        new Thread(() =>
        {
            while (true)
            {
                HttpListenerContext context;
                // GetContext throws once the listener is stopped or disposed, which ends this
                // loop.
                try { context = listener.GetContext(); } catch (Exception) { return; }
                string path = context.Request.Url.AbsolutePath;
                // The list is locked because the test thread reads it while this thread writes.
                lock (requests) requests.Add(path);
                context.Response.StatusCode = files.TryGetValue(path, out var body) ? 200 : 404;
                // Unknown paths get a 404 with an empty body.
                context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(body ?? ""));
                context.Response.Close();
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    // Remote config set up again (it is once per process) with the download bases given; returns once its
    // fetch has completed, so no listener added later hears it.
    internal static void InitConfig(string bases)
    {
        // The bases are separated by spaces and tried in the order given, as the request log below
        // shows.
        Environment.SetEnvironmentVariable("GAME_CONFIG_URL", bases);
        var fetched = new ManualResetEventSlim();
        FirebaseInit.onFirebaseRemoteConfigFetched = _ => fetched.Set();
        // Reflection clears the private static isInited flag, so InitRemoteConfig runs again in
        // this process.
        typeof(FirebaseInit).GetField("isInited", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        FirebaseInit.InitRemoteConfig();
        // The fetch must finish within 2 seconds.
        Assert.True(fetched.Wait(2000));
        // Clearing the callback keeps later fetches from setting an event no one waits for.
        FirebaseInit.onFirebaseRemoteConfigFetched = null;
    }

    /// <summary>
    /// A weekly repeating notification at 19:00 local time on day 5. The message number picks the
    /// title and message keys.
    /// </summary>
    internal static string Notifications(string version, int message) =>
        "{\"version\":\"" + version + "\",\"notificationConfigs\":[{\"showInForeground\":false,\"repeating\":true,\"iosRepeatCount\":3," +
        "\"repeatDelay\":\"7.00:00:00\",\"localTime\":\"19:00:00\",\"dayOfWeek\":5,\"messageVariants\":[{\"titleKey\":\"UI_LOCAL_NOTIFICATION_TITLE_" +
        message + "\",\"messageKey\":\"UI_LOCAL_NOTIFICATION_MESSAGE_" + message + "\"}]}]}";

    [Fact]
    public void DefaultsUnderAndroidV1Keys()
    {
        // No test server is started on these bases, and only built-in defaults are checked.
        InitConfig("http://127.0.0.1:1/ http://127.0.0.1:2/");
        Assert.Equal("android_V1_rewarded_video_coins_reward", MonetizationConfigs.REWARDED_VIDEO_COINS_REWARD);
        Assert.Equal(500, FirebaseRemoteConfig.GetValue("android_V1_rewarded_video_coins_reward").LongValue);
        Assert.Equal(10000, FirebaseRemoteConfig.GetValue("android_V1_chapter_ii_price").LongValue);
        Assert.Equal(600, FirebaseRemoteConfig.GetValue("android_V1_daily_reward_ad").LongValue);
        Assert.Equal("local-V1", FirebaseRemoteConfig.GetValue("remote_config_bundle").StringValue);
        // The URL value appends the file path to each base, keeping the space between them.
        Assert.Equal("http://127.0.0.1:1/Ads/Ads-Level-Done.json http://127.0.0.1:2/Ads/Ads-Level-Done.json",
            FirebaseRemoteConfig.GetValue("android_V1_ads_level_done_config_url").StringValue);
        Assert.Equal("android_V1_x", FirebaseInit.FirebaseKeyFormat("_x"));
    }

    [Fact]
    public void CachedNotificationsReplacedByDownloadFromFallbackUrl()
    {
        var requests = new List<string>();
        string downloaded = Notifications("2", 3);
        // Only the /two/ base serves the file, so the /one/ request gets a 404.
        using var server = Serve(new Dictionary<string, string> { ["/two/Notifications/Remember-Notification.json"] = downloaded }, requests, out string url);
        InitConfig(url + "one/ " + url + "two/");
        string cacheKey = typeof(RemoteConfigJson<RemoteConfigRememberNotifications.Data>).FullName;
        // The cache is seeded after InitConfig with version 1, message 1. That is what gets
        // scheduled first.
        PlayerPrefs.SetString(cacheKey, Notifications("1", 1));
        Make<Initializer>(i => i.audioMixer = new AudioMixer());
        Make<LocalNotificationInitializer>();
        Frames();
        var scheduled = AndroidNotificationManager.Instance.Scheduled;
        // "We miss you" comes from the cached message 1.
        Assert.Contains(scheduled, n => n.Title == "We miss you");

        // Message 3 from the download replaces the cached notification.
        Assert.True(FramesUntil(() => scheduled.Any(n => n.Title == "Weekend challenge")));
        Assert.DoesNotContain(scheduled, n => n.Title == "We miss you");
        // /one/ is tried first and /two/ after its 404.
        Assert.Equal(new[] { "/one/Notifications/Remember-Notification.json", "/two/Notifications/Remember-Notification.json" }, requests);
        // The downloaded JSON overwrites the cache.
        Assert.Equal(downloaded, PlayerPrefs.GetString(cacheKey));
    }

    [Fact]
    public void SilentPrimaryUrlTimesOutToTheFallback()
    {
        using var server = Serve(new Dictionary<string, string> { ["/two/Notifications/Remember-Notification.json"] = Notifications("2", 3) }, new List<string>(), out string url);
        // The listener is started but never accepted, so a connection opens and no reply ever
        // comes, leaving the request to time out.
        var silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        InitConfig("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/ " + url + "two/");
        Make<Initializer>(i => i.audioMixer = new AudioMixer());
        Make<LocalNotificationInitializer>();
        // The fallback's notification still arrives, so the timeout moved on to the second base.
        Assert.True(FramesUntil(() => AndroidNotificationManager.Instance.Scheduled.Any(n => n.Title == "Weekend challenge")));
        // The silent port stays open for the whole wait.
        silent.Stop();
    }
}
