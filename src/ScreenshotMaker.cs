/*
 * Saves screenshots into a folder under the persistent data path, hiding chosen UI while
 * capturing. Awake looks up three UI objects by walking the "Game Package", "Canvas" and "iPhone X
 * safe area" children by name prefix. Screenshot picks an unused file path and starts a coroutine
 * that hides those objects, waits for the end of the frame, captures at double size, waits another
 * frame and restores them. isInProcess makes overlapping requests wait their turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;

public class ScreenshotMaker : MonoBehaviour
{
	[SerializeField]
	static ScreenshotMaker instance;
	public static ScreenshotMaker Instance
	{
		get
		{
			// Creates a new object when none exists; its Awake then assigns instance and gathers
			// the UI objects.
			if (instance == null || instance.gameObject == null)
			{
				instance = new GameObject("ScreenshotMaker").AddComponent<ScreenshotMaker>();
			}
			return instance;
		}
	}

	/// <summary>
	/// Overwritten by every buildFilePath call, including rejected candidates, so it ends as the
	/// chosen path.
	/// </summary>
	private static string lastPath = null;
	public static string LastPath
	{
		get { return lastPath; }
	}

	GameObject[] deactivateOnScreeshot;
	const string folderName = "Screenshoots";
	bool isInProcess;


	GameObject FindGamePackage()
	{
		var rootGameObjects = SceneManager.GetActiveScene().GetRootGameObjects();
		foreach (var go in rootGameObjects)
		{
			// Prefix match on root objects; the first match wins.
			if (go.name.StartsWith("Game Package"))
			{
				return go;
			}
		}

		return null;
	}

	GameObject GetChildByName(GameObject gameObject, string name)
	{
		// Searches direct children only, by name prefix, and returns the first match.
		foreach (Transform child in gameObject.transform)
		{
			if (child.gameObject.name.StartsWith(name))
			{
				return child.gameObject;
			}
		}

		return null;
	}

	GameObject GetUIElementByName(string name)
	{
		var package = FindGamePackage();

		if (package == null)
		{
			return null;
		}

		GameObject canvas = GetChildByName(package, "Canvas");
		if (canvas == null)
		{
			return null;
		}

		// A missing level in the chain gives null, and null entries are skipped when hiding and
		// restoring.
		GameObject canvasForIphoneX = GetChildByName(canvas, "iPhone X safe area");
		if (canvasForIphoneX == null)
		{
			return null;
		}
		GameObject findedGameObject = GetChildByName(canvasForIphoneX, name);

		return findedGameObject;
	}




	void Awake()
	{
		instance = this;
		deactivateOnScreeshot = new GameObject[] {
			GetUIElementByName("SkillsLayout"),
			GetUIElementByName("Subtitles"),
			GetUIElementByName("Pause")
		};
	}

	public void Screenshot()
	{
		string sufix = string.Empty;
		int counter = 0;
		string previous = lastPath;
		var path = buildFilePath(sufix, folderName);
		// Names use the rounded Time.time, so shots within the same second would collide without
		// the "(n)" suffix; the previous shot may not be written yet.
		while (File.Exists(path) || path == previous)
		{
			counter++;
			sufix = "(" + counter + ")";
			path = buildFilePath(sufix, folderName);
		}
		print("Screenshoot at:"+ path);
		StartCoroutine(MakeScreenshot(path));
	}

	IEnumerator MakeScreenshot(string path)
	{
		if (isInProcess)
		{
			// Waits for an earlier capture to finish so two coroutines never interleave their hide
			// and restore steps.
			yield return new WaitUntil(() => !isInProcess);
		}
		isInProcess = true;
		var wasActive = new bool[deactivateOnScreeshot.Length];
		for (int i = 0; i < deactivateOnScreeshot.Length; i++)
		{
			if (deactivateOnScreeshot[i] == null) { continue; }
			// Records each activeSelf so restoring puts back the original state instead of forcing
			// objects active.
			wasActive[i] = deactivateOnScreeshot[i].activeSelf;
			deactivateOnScreeshot[i].SetActive(false);
		}

		yield return new WaitForEndOfFrame();

		// A supersize factor of 2 doubles the screenshot's resolution.
		Application.CaptureScreenshot(path, 2);

		// The extra frame lets the capture finish before the UI reappears.
		yield return new WaitForEndOfFrame();

		for (int i = 0; i < deactivateOnScreeshot.Length; i++)
		{
			if (deactivateOnScreeshot[i] == null) { continue; }
			deactivateOnScreeshot[i].SetActive(wasActive[i]);
		}
		isInProcess = false;
	}

	string buildFilePath(string sufix, string folderName)
	{
		string dataPath = Application.persistentDataPath + "/" + folderName + "/";
		Directory.CreateDirectory(dataPath);
		const string ext = ".png";
		// Example: scene "Level1" at Time.time 12.6 gives "Level1_13" before the suffix and
		// ".png".
		string currLevel = SceneManager.GetActiveScene().name + "_" + Mathf.Round(Time.time);
		string path = Path.Combine(dataPath, currLevel);
		return lastPath = path + sufix + ext;
	}
}
