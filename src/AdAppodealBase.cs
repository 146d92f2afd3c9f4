/*
 * Sets up the Appodeal ad SDK and provides the shared show cycle for ad components. The first
 * Awake in the process configures and initializes the SDK, and then each subclass's Init runs.
 * Show subscribes the subclass's event handlers and shows the ad if the SDK reports one loaded for
 * GetAdType. If no ad is loaded, Show reports failure instead. Subclass handlers call OnShow,
 * OnAdClosed or OnShowFailed, which raise the matching UnityEvents. Closing and failing also
 * dispose every subscription gathered since the last unsubscribe, so each Show starts with a fresh
 * set.
 */
using AppodealAds.Unity.Api;
using Project.Template;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.Events;

public abstract class AdAppodealBase : MonoBehaviour
{
    private static readonly string APP_KEY = "YOUR_APPODEAL_APP_KEY";
    private const int APPODEAL_AD_TYPES = 131; // Interstitial 3, NonSkippableVideo 128, Rewarded video 128
    /// <summary>
    /// Static, so SDK setup is shared by all ad components. It is set only after initialize
    /// returns, so an exception leaves it false and the next Awake tries again.
    /// </summary>
    private static volatile bool AppodealSDKInited;
    public UnityEvent onShown;
    public UnityEvent onShowFailed;
    [Space]
    public UnityEvent onClosed;
    /// <summary>
    /// Subscriptions added by Show calls, held until a close or a failed show disposes and clears
    /// them.
    /// </summary>
    List<System.IDisposable> subscribers = new List<System.IDisposable>();
    public string placement = "default";

    protected abstract int GetAdType();

    protected abstract void Init();

    protected abstract List<System.IDisposable> Subscribe();

    protected virtual void Unsubscribe()
    {
        foreach (var x in subscribers)
            x.Dispose();
        subscribers.Clear();
    }

    void Awake()
    {
        try
        {
            if (!AppodealSDKInited)
            {
                // disable unused networks
                Appodeal.disableNetwork("avocarrot");
                Appodeal.disableNetwork("ogury");
                Appodeal.disableNetwork("flurry");
                // collect user info, that is vailable at this point
                UserProfile user = UserProfile.LoadMe();
                if (user != null)
                {
                    user.Log();
                    user.ProvideDataToAppodeal();
                }

                Appodeal.disableLocationPermissionCheck();
                // Auto-caching and initialize take the same mask, so caching covers exactly the
                // initialized ad types.
                Appodeal.setAutoCache(APPODEAL_AD_TYPES, true);

                Appodeal.initialize(APP_KEY, APPODEAL_AD_TYPES);
                Appodeal.setLogLevel(Initializer.Debug ? Appodeal.LogLevel.Verbose : Appodeal.LogLevel.None);
                AppodealSDKInited = true;
                Debug.Log("Appodeal is inited [ " + Appodeal.getPluginVersion() + " ]");
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError("Appodeal initizalization failed");
            Debug.LogException(ex);
            gameObject.LogError(ex.Message);
            SuperAnalytics.AnalyticsLogError(gameObject, "Appodeal initizalization failed", ex);
        }

        // Runs even when SDK setup threw, so subclass setup such as label text still happens.
        Init();
    }

    protected void OnAdClosed()
    {
        Unsubscribe();
        // Close listeners go through MainThreadDispatcher.Send so they run on Unity's main thread,
        // while OnShow invokes its listeners directly.
        MainThreadDispatcher.Send((x) =>
        {
            if (onClosed != null)
                onClosed.Invoke();
        }, null);
    }

    protected void OnShow()
    {
        if (onShown != null)
            onShown.Invoke();
    }

    protected void OnShowFailed()
    {
        Unsubscribe();
        if (onShowFailed != null)
            onShowFailed.Invoke();
    }

    public virtual void Show()
    {
        try
        {
            // Handlers are attached before show is called, so events raised by the show reach
            // them.
            subscribers.AddRange(Subscribe());
            if (Appodeal.isLoaded(GetAdType()))
            {
                Debug.Log("Appodeal.show(" + placement + ")");
                Appodeal.show(GetAdType(), placement);
                return;
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogException(ex);
            gameObject.LogError(ex.Message);
        }
        // Reached when no ad is loaded or any step above threw. The subscriptions just added are
        // disposed by OnShowFailed.
        OnShowFailed();
    }
}
