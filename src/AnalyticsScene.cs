/*
 * Reports scene and level analytics each time the object is enabled. When a ProgressSaver instance
 * exists and is enabled, the scene is treated as a level. OnEnable then sends a level-start event
 * and subscribes to level completion and to each character's death and soul-catch events, and
 * OnDisable removes those subscriptions. Otherwise OnEnable sends a screen-open event. Firebase
 * gets the current screen name and a parameter dictionary, and level events also go to Facebook
 * inside the Initializer.InitFB callback; nothing is sent in the editor.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using Firebase.Analytics;
using UnityEngine;

using UniRx;


/// <summary>
/// Analytics scene.
/// This object tracks open events.
/// It should be only one object in the scene.
/// </summary>
public class AnalyticsScene : SuperAnalytics
{
	private const int SESSION_TIMEOUT = 1800000;
    /// <summary>
    /// Kept from OnEnable so OnDisable unsubscribes from the same instance even if
    /// ProgressSaver.Instance has changed by then.
    /// </summary>
    private ProgressSaver currentProgressSaver;
	private bool isLevel;

	public bool track = true;

	void OnEnable ()
	{
        currentProgressSaver = ProgressSaver.Instance;
        // Unity's object truth test makes this false both when there is no instance and when it
        // was destroyed, so a missing or disabled saver means a plain screen.
        this.isLevel = currentProgressSaver && currentProgressSaver.enabled;

		if (track)
		{
			if (isLevel)
			{
				currentProgressSaver.onLevelCompleted += OnLevelCompleted;
				// Each character must carry both a DiedEvent and a SoulCatcher component, because
				// the GetComponent results are used without a null check.
				foreach (var character in currentProgressSaver.characters)
				{
					var died = character.GetComponent<DiedEvent>();
					died.onDied += OnCharacterDied;

					var catcher = character.GetComponent<SoulCatcher>();
					catcher.onLightCatched += OnCharacterCatchedSoul;
				}
				LogLevel(true);
			}
			else
			{
				LogScene();
			}
		}
	}

    void LogScene()
    {
        var eventScreen = "screen:" + SceneName;
        if (!Application.isEditor)
        {
            try
            {
                // The screen name is passed as an object argument so the same delegate fits both
                // the direct call and MainThreadDispatcher.Send.
                Action<object> setPlayerLevel = (sceneName) => 
                {
                    FirebaseAnalytics.SetCurrentScreen(FATrim(sceneName as string), "screen");
                };
                // SetCurrentScreen always runs on the main thread: it is called directly when
                // already there and otherwise handed to the dispatcher with Send.
                if (MainThreadDispatcher.IsInMainThread)
                {
                    setPlayerLevel(SceneName);
                }
                else
                {
                    MainThreadDispatcher.Send(setPlayerLevel, SceneName);
                }
                // The wallet coin balance goes in as the value, so each screen-open event carries
                // the total at the moment of opening.
                var parameters = new Dictionary<string, object>
                {
                    { Firebase_ParameterLevel, FATrim(SceneName) },
                    { Firebase_ParameterVirtualCurrencyName, "coins" },
                    { Firebase_ParameterValue, Wallet.Coins },
                };
                FirebaseAnalytics.LogEvent(Firebase_Custom_EventScreenOpen, ConvertToParameters(parameters));
            }
            catch (Exception e)
            {
                // Any Firebase failure is reported and swallowed, so enabling the object never
                // fails because of analytics.
                AnalyticsError(e);
            }
        }
    }

	/// <summary>
	/// Sends a level start event when start is true and a level complete event otherwise; only the
	/// completion event adds progress statistics.
	/// </summary>
	void LogLevel(bool start)
	{
		if (!Application.isEditor)
		{
			try
			{
				if (start)
				{
					Action<object> setPlayerLevel = (sceneName) =>
					{
						FirebaseAnalytics.SetCurrentScreen(FATrim(sceneName as string), Firebase_ParameterLevel);
					};
					if (MainThreadDispatcher.IsInMainThread)
					{
						setPlayerLevel(SceneName);
					}
					else
					{
						MainThreadDispatcher.Send(setPlayerLevel, SceneName);
					}
				}
				
                var eventLevel = start ? Firebase_Custom_EventLevelStart : Firebase_Custom_EventLevelComplete;
                var dictionary = new Dictionary<string, object>
                {
                    { Firebase_ParameterLevel, FATrim(SceneName) },
                    { Firebase_ParameterPrice, "coins" },
                    { Firebase_ParameterVirtualCurrencyName, "coins" },
                };
				// Completion adds current results and bests from the progress: coins earned,
				// score, time, deaths, stars and restart count, with CountOfStars(true) giving the
				// best star count.
				if (!start)
				{
					dictionary.Add(Firebase_ParameterValue, ProgressSaver.Instance.GetProgress().CalculateCoins());
					
					dictionary.Add(Firebase_ParameterScore, ProgressSaver.Instance.GetProgress().score);
					dictionary.Add(Firebase_Custom_ParameterBestScore, ProgressSaver.Instance.GetProgress().bestScore);
					
					dictionary.Add(Firebase_Custom_ParameterTime, ProgressSaver.Instance.GetProgress().time);
					dictionary.Add(Firebase_Custom_ParameterBestTime, ProgressSaver.Instance.GetProgress().bestTime);

					dictionary.Add(Firebase_Custom_ParameterCountOfDeaths, ProgressSaver.Instance.GetProgress().countOfDeath);
					dictionary.Add(Firebase_Custom_ParameterBestCountOfDeaths, ProgressSaver.Instance.GetProgress().bestCountOfDeath);

					dictionary.Add(Firebase_Custom_ParameterStars, ProgressSaver.Instance.GetProgress().CountOfStars());
					dictionary.Add(Firebase_Custom_ParameterBestStars, ProgressSaver.Instance.GetProgress().CountOfStars(true));
					
					dictionary.Add( Firebase_Custom_ParameterCountOfRestartUsage, ProgressSaver.Instance.GetProgress().countOfRestartUsage);
				}
				FirebaseAnalytics.LogEvent(eventLevel, ConvertToParameters(dictionary));
			}
			catch (Exception e)
			{
				AnalyticsError(e);
			}

			// The Facebook report sits outside the try block, so its failures never reach
			// AnalyticsError, and it carries only level, price and currency, never the completion
			// statistics.
			Initializer.InitFB(() =>
			{
                var eventLevel = start ? Firebase_Custom_EventLevelStart : Firebase_Custom_EventLevelComplete;
                var dictionary = new Dictionary<string, object>
                {
                    { Firebase_ParameterLevel, FBTrim(SceneName) },
                    { Firebase_ParameterPrice, "coins" },
                    { Firebase_ParameterVirtualCurrencyName, "coins" },
                };

				// The event name is trimmed with FBTrim, and the logged value is zero for both
				// start and completion.
				FB.LogAppEvent(FBTrim(eventLevel), 0f, parameters: dictionary);
			});
		}
	}

	void OnLevelCompleted()
	{
		LogLevel(false);
	}

	void OnCharacterDied()
	{
	}

	void OnCharacterCatchedSoul()
	{
	}

	void OnDisable()
	{
		// Unsubscribing relies on track and isLevel still matching what OnEnable saw, so both
		// should stay unchanged while the object is enabled.
		if (track)
			if (isLevel)
			{
				currentProgressSaver.onLevelCompleted -= OnLevelCompleted;
				foreach (var character in currentProgressSaver.characters)
				{
					var died = character.GetComponent<DiedEvent>();
					died.onDied -= OnCharacterDied;

					var catcher = character.GetComponent<SoulCatcher>();
					catcher.onLightCatched -= OnCharacterCatchedSoul;
				}
			}
	}
}
