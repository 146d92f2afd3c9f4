/*
 * Switches scenes behind a fade. LoadLevel raises onPreLoadingScene, finds or adds a Loading
 * component on the main camera and stores the target. It then has PostLoading fade the hider in
 * and continues in OnCameraFadeComplete when the fade finishes, or at once when there is no
 * PostLoading. Async loads first open the LoadingShower scene and keep the target in a static
 * field; the Update of a Loading component running in that scene picks it up, waits
 * LOADING_ASYNC_SCENE_DELAY seconds and loads the target asynchronously.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{

	private const string LOADING_ASYNC_SCENE_NAME = "LoadingShower";
	private const float LOADING_ASYNC_SCENE_DELAY = 2f;
	private static string targetSceneForAsyncLoading = null;

	public delegate void OnLoadingScene(string targetScene);

	public static OnLoadingScene onPreLoadingScene;
	public static OnLoadingScene onLoadingScene;

	public string targetScene;
	public bool loadAsync = false;
	private static Hashtable args = null;

	/// <summary>
	/// Load the level. If want to use player animation, please add this on player Death or Kill function.
	/// </summary>
	/// <param name="targetScene">Target scene.</param>
	/// <param name="hideTime">Hide time.</param>
	/// <param name="loadAsync">If set to <c>true</c> will load level with Async and have loading scene.</param>
	public static void LoadLevel (string targetScene, float hideTime = 1f, bool loadAsync = false)
	{
		print ("Called to LoadLevel, try to load " + targetScene + (hideTime > 0 ? " width HideAnimation" : string.Empty));
		if (onPreLoadingScene != null) {
			onPreLoadingScene (targetScene);
		}
		Loading loading = Camera.main.GetComponent<Loading> ();

		if (loading == null) {
			loading = Camera.main.gameObject.AddComponent<Loading> ();
		}
		loading.targetScene = targetScene;
		loading.loadAsync = loadAsync;
		PostLoading postLoading = PostLoading.Instance;
		if (postLoading != null) {
			postLoading.StartAnimation (1, hideTime).AddListener (loading.OnCameraFadeComplete);
		} else {
			loading.OnCameraFadeComplete ();
		}
	}

	private void OnCameraFadeComplete ()
	{
		// Both delegate lists are cleared after use, so subscribers must register again for each
		// load.
		args = null;
		onPreLoadingScene = null;
		if (onLoadingScene != null) {
			onLoadingScene (targetScene);
		}
		onLoadingScene = null;
		if (loadAsync) {
			targetSceneForAsyncLoading = targetScene;
			SceneManager.LoadScene (LOADING_ASYNC_SCENE_NAME);
		} else {
			SceneManager.LoadScene (targetScene);
		}
	}

	void Update ()
	{
		// The static target survives the scene change, and LoadingAsync clears it, so the
		// coroutine starts only once.
		if (targetSceneForAsyncLoading != null && SceneManager.GetActiveScene ().name == LOADING_ASYNC_SCENE_NAME) {
			LoadingAsync ();
		}
	}

	void LoadingAsync ()
	{
		if (targetSceneForAsyncLoading != null) {
			StartCoroutine (LoadNewScene (targetSceneForAsyncLoading));
			targetSceneForAsyncLoading = null;
		}
	}

	IEnumerator LoadNewScene (object target)
	{
		yield return new WaitForSeconds (LOADING_ASYNC_SCENE_DELAY);
		var async = SceneManager.LoadSceneAsync ((string)target);
		while (!async.isDone) {
			yield return null;
		}
	}
}
