/*
 * Turns Appodeal's listener callbacks into UniRx streams. When the manager is constructed, one
 * private Listener is registered with the SDK for banner, interstitial, non-skippable video and
 * rewarded video callbacks. Each callback logs in debug mode and then pushes a value into its own
 * Subject. The public properties expose those Subjects as read-only observables, so game code
 * subscribes to ad events without implementing the listener interfaces. A Subject does not replay,
 * so events raised before a subscription exists are lost to it.
 */
using System.Collections.Generic;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using Project.Template;
using UnityEngine;
using UniRx;

    public class AppodealEventManager : Singleton<AppodealEventManager>
    {
        /// <summary>
        /// Created with the manager and never reassigned here, so every property below reads from
        /// the same set of Subjects for the manager's lifetime.
        /// </summary>
        private Listener listener = new Listener();
        
        /// <summary>
        /// Registration happens only here, so the streams receive callbacks only once this manager
        /// has been constructed.
        /// </summary>
        public AppodealEventManager()
        {
            // All four callback kinds go to the same listener object, which backs all nineteen
            // streams.
            Appodeal.setBannerCallbacks(listener);
            Appodeal.setInterstitialCallbacks(listener);
            Appodeal.setNonSkippableVideoCallbacks(listener);
            Appodeal.setRewardedVideoCallbacks(listener);
        }
        
        /// <summary>
        /// AsObservable hides the Subject, so subscribers can listen but cannot push values or
        /// complete the stream themselves.
        /// </summary>
        public IObservable<Unit> OnBannerClicked => listener.OnBannerClicked.AsObservable();
        public IObservable<Unit> OnBannerFailedToLoad => listener.OnBannerFailedToLoad.AsObservable();
        /// <summary>
        /// Carries the SDK's isPrecache flag for the loaded banner.
        /// </summary>
        public IObservable<bool> OnBannerLoaded => listener.OnBannerLoaded.AsObservable();
        public IObservable<Unit> OnBannerShown => listener.OnBannerShown.AsObservable();
        public IObservable<Unit> OnInterstitialClicked => listener.OnInterstitialClicked.AsObservable();
        public IObservable<Unit> OnInterstitialClosed => listener.OnInterstitialClosed.AsObservable();
        public IObservable<Unit> OnInterstitialFailedToLoad => listener.OnInterstitialFailedToLoad.AsObservable();
        public IObservable<bool> OnInterstitialLoaded => listener.OnInterstitialLoaded.AsObservable();
        public IObservable<Unit> OnInterstitialShown => listener.OnInterstitialShown.AsObservable();
        /// <summary>
        /// True when the closed video was watched to the end, as passed in the SDK's finished
        /// argument.
        /// </summary>
        public IObservable<bool> OnNonSkippableVideoClosed => listener.OnNonSkippableVideoClosed.AsObservable();
        public IObservable<Unit> OnNonSkippableVideoFailedToLoad => listener.OnNonSkippableVideoFailedToLoad.AsObservable();
        public IObservable<Unit> OnNonSkippableVideoFinished => listener.OnNonSkippableVideoFinished.AsObservable();
        public IObservable<Unit> OnNonSkippableVideoLoaded => listener.OnNonSkippableVideoLoaded.AsObservable();
        public IObservable<Unit> OnNonSkippableVideoShown => listener.OnNonSkippableVideoShown.AsObservable();
        public IObservable<bool> OnRewardedVideoClosed => listener.OnRewardedVideoClosed.AsObservable();
        public IObservable<Unit> OnRewardedVideoFailedToLoad => listener.OnRewardedVideoFailedToLoad.AsObservable();
        /// <summary>
        /// Key is the reward name and Value the reward amount.
        /// </summary>
        public IObservable<KeyValuePair<string, int>> OnRewardedVideoFinished => listener.OnRewardedVideoFinished.AsObservable();
        public IObservable<Unit> OnRewardedVideoLoaded => listener.OnRewardedVideoLoaded.AsObservable();
        public IObservable<Unit> OnRewardedVideoShown => listener.OnRewardedVideoShown.AsObservable();
        
        /// <summary>
        /// Implements the four listener interfaces with one method per callback, each forwarding to
        /// the Subject of the matching name.
        /// </summary>
        private class Listener :  IInterstitialAdListener, IBannerAdListener, INonSkippableVideoAdListener,IRewardedVideoAdListener 
        {
            /// <summary>
            /// The Subjects are never completed or disposed here, so subscriptions stay live until
            /// subscribers dispose them.
            /// </summary>
            public Subject<Unit> OnBannerClicked = new Subject<Unit>();
            public Subject<Unit> OnBannerFailedToLoad = new Subject<Unit>();
            public Subject<bool> OnBannerLoaded = new Subject<bool>();
            public Subject<Unit> OnBannerShown = new Subject<Unit>();
            
            public Subject<Unit> OnInterstitialClicked = new Subject<Unit>();
            public Subject<Unit> OnInterstitialClosed = new Subject<Unit>();
            public Subject<Unit> OnInterstitialFailedToLoad = new Subject<Unit>();
            public Subject<bool> OnInterstitialLoaded = new Subject<bool>();
            public Subject<Unit> OnInterstitialShown = new Subject<Unit>();
            
            public Subject<bool> OnNonSkippableVideoClosed = new Subject<bool>();
            public Subject<Unit> OnNonSkippableVideoFailedToLoad = new Subject<Unit>();
            public Subject<Unit> OnNonSkippableVideoFinished = new Subject<Unit>();
            public Subject<Unit> OnNonSkippableVideoLoaded = new Subject<Unit>();
            public Subject<Unit> OnNonSkippableVideoShown = new Subject<Unit>();
            
            public Subject<bool> OnRewardedVideoClosed = new Subject<bool>();
            public Subject<Unit> OnRewardedVideoFailedToLoad = new Subject<Unit>();
            public Subject<KeyValuePair<string, int>> OnRewardedVideoFinished = new Subject<KeyValuePair<string, int>>();
            public Subject<Unit> OnRewardedVideoLoaded = new Subject<Unit>();
            public Subject<Unit> OnRewardedVideoShown = new Subject<Unit>();

            /// <summary>
            /// The three overloads differ only in the Subject's value type; each prints the
            /// callback name and whether anyone is subscribed, and only when Initializer.Debug is
            /// set.
            /// </summary>
            public void Log(string name, Subject<Unit> subject)
            {
                if (Initializer.Debug)
                    Debug.Log(string.Format("Appodeal. {0}. HasObservers = {1}", name, subject.HasObservers));
            }
            
            public void Log(string name, Subject<bool> subject)
            {
                if (Initializer.Debug)
                    Debug.Log(string.Format("Appodeal. {0}. HasObservers = {1}", name, subject.HasObservers));
            }
            
            public void Log(string name, Subject<KeyValuePair<string, int>> subject)
            {
                if (Initializer.Debug)
                    Debug.Log(string.Format("Appodeal. {0}. HasObservers = {1}", name, subject.HasObservers));
            }
            
            public void onBannerClicked()
            {
                Log("OnBannerClicked", OnBannerClicked);
                // OnNext runs subscribers synchronously inside this callback, on whichever thread
                // the SDK calls it from; with no subscribers the event is dropped.
                OnBannerClicked.OnNext(Unit.Default);
            }

            public void onBannerFailedToLoad()
            {
                Log("OnBannerFailedToLoad", OnBannerFailedToLoad);
                // Failure streams carry only Unit, since the SDK callback passes no reason.
                OnBannerFailedToLoad.OnNext(Unit.Default);
            }

            public void onBannerLoaded(bool isPrecache)
            {
                Log("OnBannerLoaded", OnBannerLoaded);
                // The bool forwarded is isPrecache, not a success flag.
                OnBannerLoaded.OnNext(isPrecache);
            }

            public void onBannerShown()
            {
                Log("OnBannerShown", OnBannerShown);
                OnBannerShown.OnNext(Unit.Default);
            }

            public void onInterstitialClicked()
            {
                Log("OnInterstitialClicked", OnInterstitialClicked);
                OnInterstitialClicked.OnNext(Unit.Default);
            }

            public void onInterstitialClosed()
            {
                Log("OnInterstitialClosed", OnInterstitialClosed);
                // Closing an interstitial carries no flag, unlike closing either video type.
                OnInterstitialClosed.OnNext(Unit.Default);
            }

            public void onInterstitialFailedToLoad()
            {
                Log("OnInterstitialFailedToLoad", OnInterstitialFailedToLoad);
                OnInterstitialFailedToLoad.OnNext(Unit.Default);
            }

            public void onInterstitialLoaded(bool isPrecache)
            {
                Log("OnInterstitialLoaded", OnInterstitialLoaded);
                // Forwards isPrecache, the same as for banners.
                OnInterstitialLoaded.OnNext(isPrecache);
            }

            public void onInterstitialShown()
            {
                Log("OnInterstitialShown", OnInterstitialShown);
                OnInterstitialShown.OnNext(Unit.Default);
            }

            public void onNonSkippableVideoClosed(bool finished)
            {
                Log("OnNonSkippableVideoClosed", OnNonSkippableVideoClosed);
                // Forwards whether the video finished before it was closed.
                OnNonSkippableVideoClosed.OnNext(finished);
            }

            public void onNonSkippableVideoFailedToLoad()
            {
                Log("OnNonSkippableVideoFailedToLoad", OnNonSkippableVideoFailedToLoad);
                OnNonSkippableVideoFailedToLoad.OnNext(Unit.Default);
            }

            public void onNonSkippableVideoFinished()
            {
                Log("OnNonSkippableVideoFinished", OnNonSkippableVideoFinished);
                OnNonSkippableVideoFinished.OnNext(Unit.Default);
            }

            public void onNonSkippableVideoLoaded()
            {
                Log("OnNonSkippableVideoLoaded", OnNonSkippableVideoLoaded);
                OnNonSkippableVideoLoaded.OnNext(Unit.Default);
            }

            public void onNonSkippableVideoShown()
            {
                Log("OnNonSkippableVideoShown", OnNonSkippableVideoShown);
                OnNonSkippableVideoShown.OnNext(Unit.Default);
            }

            public void onRewardedVideoClosed(bool finished)
            {
                Log("OnRewardedVideoClosed", OnRewardedVideoClosed);
                OnRewardedVideoClosed.OnNext(finished);
            }

            public void onRewardedVideoFailedToLoad()
            {
                Log("OnRewardedVideoFailedToLoad", OnRewardedVideoFailedToLoad);
                OnRewardedVideoFailedToLoad.OnNext(Unit.Default);
            }

            /// <summary>
            /// The SDK passes amount before name, but the pair puts name first: amount 10 and name
            /// "coins" become Key "coins", Value 10.
            /// </summary>
            public void onRewardedVideoFinished(int amount, string name)
            {
                // Log runs before OnNext, so in debug output HasObservers shows the subscribers
                // present when the event arrives.
                Log("OnRewardedVideoFinished", OnRewardedVideoFinished);
                OnRewardedVideoFinished.OnNext(new KeyValuePair<string, int>(name, amount));
            }

            public void onRewardedVideoLoaded()
            {
                Log("OnRewardedVideoLoaded", OnRewardedVideoLoaded);
                OnRewardedVideoLoaded.OnNext(Unit.Default);
            }

            public void onRewardedVideoShown()
            {
                Log("OnRewardedVideoShown", OnRewardedVideoShown);
                // Shown events carry only Unit, so subscribers get no details about the ad itself.
                OnRewardedVideoShown.OnNext(Unit.Default);
            }
        }
    }
