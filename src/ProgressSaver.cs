/*
 * Tracks the current level's statistics in a Progress object and stores it per scene as a file
 * under the persistent data folder. Awake creates the record and OnEnable subscribes to pause,
 * scene-loading and per-character collision, death and light-catch events, each of which bumps a
 * counter. CompleteTracking stamps the time elapsed since StarTracking, or since Awake, and calls
 * Save. A static cache keyed by scene name serves Load, while ForceLoad always rereads the file
 * and refreshes the cache. Static helpers list the scenes that have a saved file.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using Project.Template;

public class ProgressSaver : MonoBehaviour
{
	public delegate void OnLevelCompleted();

	/// <summary>
	/// Static, so it is shared across scene loads; Save, ForceLoad and UpdateCache all replace
	/// entries by scene name.
	/// </summary>
	static Dictionary<string, Progress> progressesCache = new Dictionary<string, Progress>();


	[SerializeField] static ProgressSaver instance;
	public static ProgressSaver Instance
	{
		// Falls back to searching the scene when no Awake has set the field; the result can still
		// be null.
		get { if (instance == null) { instance = FindObjectOfType<ProgressSaver>(); } return instance; }
	}
	public OnLevelCompleted onLevelCompleted;
	[SerializeField] Progress progress;

	/// <summary>
	/// Together these give paths such as
	/// &lt;persistentDataPath&gt;/levelProgress20/Level1.evil_data.
	/// </summary>
	static string folderName = "levelProgress20";
	static string format = "evil_data";
	string fileName;


	public GameObject[] characters;
	public List<SoulActor> souls;

	[SerializeField] float startTime;

	public static string GetFolder()
	{
		return Application.persistentDataPath + "/" + folderName;
	}

	public static string GetFileName(string sceneName)
	{
		return GetFolder() + "/" + sceneName + "." + format;
	}


	void Awake()
	{
		instance = this;
		// Set here as well, so CompleteTracking has a starting point even when StarTracking is
		// never called.
		startTime = Time.time;
		FileUtils.CreateDirectory(GetFolder());
		progress = new Progress();
		progress.sceneName = SceneManager.GetActiveScene().name;
		// The number of entries in souls is taken as the level's light total, which CountOfStars
		// divides by.
		progress.totalCountOfLights = souls.Count;
		gameObject.Log(SceneManager.GetActiveScene().name + ":Count of Lights:" +
			progress.totalCountOfLights);
		fileName = GetFileName(SceneManager.GetActiveScene().name);
	}

	public void StarTracking()
	{
		startTime = Time.time;
	}

	public void CompleteTracking()
	{
		// Any exception thrown by saving, listeners or the leaderboard call is shown in a popup
		// and logged rather than passed on.
		try
		{
			progress.time = Time.time - startTime;
			// Incremented before Save, where Merge adds the stored completions, so the file holds
			// the running total.
			progress.countOfCompletion += 1;
			Save();
			if (onLevelCompleted != null) { onLevelCompleted(); }
			SendLeaderboard();
		}
		catch (System.Exception e)
		{
			new MNPopup("Memory Error", e.Message);
			SuperAnalytics.AnalyticsLogError(gameObject, "ProgressSaver:CompleteTracking:" + e.Message);
		}
	}

	void SendLeaderboard()
	{
	}

	public static Progress ForceLoad(string sceneName)
	{
		var newFileName = GetFileName(sceneName);

		var newProgress = FileUtils.LoadFile<Progress>(newFileName);
		// When LoadFile gives null, a fresh Progress with worst-case bests is used, so UpdateBests
		// still works.
		newProgress = newProgress == null ? new Progress() : newProgress;
		newProgress.sceneName = sceneName;
		progressesCache[sceneName] = newProgress;

		return newProgress;
	}

	public static Progress Load(string sceneName)
	{
		// A cache hit returns the same object each time, so changes made by one caller are seen by
		// later callers.
		if (progressesCache.ContainsKey(sceneName))
		{
			return progressesCache[sceneName];
		}

		return ForceLoad(sceneName);
	}

	public static void UpdateCache(Progress progress)
	{
		progressesCache[progress.sceneName] = progress;
	}

	public void Save()
	{
		gameObject.Log("ProgressSaver, saving to:" + fileName);
		progress.CalculateScore();
		// Order matters: score is computed first, then the stored file is read. The better of new
		// and stored bests is kept; stored lights and completions are added before writing.
		// ForceLoad replaces the cache entry, so the last line puts the saved object back.
		var oldProgress = progress.LoadOld();
		progress.UpdateBests(oldProgress);
		progress.Merge(oldProgress);
		FileUtils.SaveFile(fileName, progress);
		progressesCache[progress.sceneName] = progress;
	}



	/////////////////////////Track Dependencies /////////////
	void OnEnable()
	{
		// Clears the per-run counters before subscribing, so a re-enabled tracker starts counting
		// from zero.
		progress.Reset();
		Loading.onPreLoadingScene += OnLoadingScene;
		PauseMenu.onPauseActivationComplete += OnPause;
		// Each entry in characters is expected to carry CollisionDetector, DiedEvent and
		// SoulCatcher components.
		foreach (var c in characters)
		{
			var detector = c.GetComponent<CollisionDetector>();
			detector.onCollisionEnter += OnCharacterCollisionEnter;
			var diedEvent = c.GetComponent<DiedEvent>();
			diedEvent.onDied += OnCharacterDied;
			var catcher = c.GetComponent<SoulCatcher>();
			catcher.onLightCatched += OnCharacterCatchedSoul;
		}
	}


	void OnDisable()
	{
		
		Loading.onPreLoadingScene -= OnLoadingScene;
		PauseMenu.onPauseActivationComplete -= OnPause;
		foreach (var c in characters)
		{
			var detector = c.GetComponent<CollisionDetector>();
			detector.onCollisionEnter -= OnCharacterCollisionEnter;
			var diedEvent = c.GetComponent<DiedEvent>();
			diedEvent.onDied -= OnCharacterDied;
			var catcher = c.GetComponent<SoulCatcher>();
			catcher.onLightCatched -= OnCharacterCatchedSoul;
		}
	}

	void OnDestroy()
	{
		instance = null;
	}

	void OnLoadingScene(object targetScene)
	{
		// A reload of the active scene counts as a restart; a non-string target is cast to an int
		// build index.
		if (targetScene.GetType() == typeof(string))
		{
			if (SceneManager.GetActiveScene().name.Equals((string)targetScene))
			{
				progress.countOfRestartUsage += 1;
			}
		}
		else
		if (SceneManager.GetActiveScene().buildIndex.Equals((int)targetScene))
		{
			progress.countOfRestartUsage += 1;
		}
	}



	void OnPause()
	{
		progress.countOfPauseUsage++;
	}

	void OnCharacterCollisionEnter(Collision2D coll)
	{
		progress.countOfCollision++;
	}

	void OnCharacterDied()
	{
		progress.countOfDeath++;
	}

	void OnCharacterCatchedSoul()
	{
		// Bumps both the per-run count and the running total; Merge adds the stored total when
		// saving.
		progress.countOfCatchedLights++;
		progress.totalCountOfCachedLights++;
	}



	///////////////////////////////DataManager///////////////////////////////////
	static bool IsSavedData(string fileName)
	{
		// Accepts only names with exactly one dot and the save extension: "Level1.evil_data"
		// passes, "Level.1.evil_data" does not.
		var splited = fileName.Split('.');
		return splited.Length == 2 && splited[1] == format;
	}

	static string GetSceneName(string fileName)
	{
		return fileName.Split('.')[0];
	}

	public static List<string> GetSavedSceneNames()
	{
		var result = new List<string>();
		var info = FileUtils.FilesInfoInDirectory(GetFolder());
		// A null listing yields an empty list.
		if (info != null)
		{
			for (int i = 0; i < info.Length; i++)
			{
				if (IsSavedData(info[i].Name))
				{
					result.Add(GetSceneName(info[i].Name));
				}
			}
		}
		return result;
	}


	public Progress GetProgress()
	{
		return progress;
	}
}
