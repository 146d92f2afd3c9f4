/*
 * Carries string values across a scene load. TransferToTrophyScene records the next scene, the
 * current scene and the leaderboard description, makes the object persistent and loads the trophy
 * scene through Loading. SceneDataGetter components in that scene then read the data back.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class SceneDataTransfer : MonoBehaviour
{
	public delegate void OnTrigger ();

	private static string TROPHY_SCENE_NAME = "TrophyShower";
	public static string SCENE_NAME_NEXT = "scene_name_next";
	public static string SCENE_NAME_PREV = "scene_name_prev";
	public static string LEADERBOARD_ID = "leaderboard_id";

	public enum Param
	{
		nextSceneName,
		prevSceneName,
		leaderboardId,
	}

	public Dictionary<string, string> data = new Dictionary<string, string> ();

	public void TransferToTrophyScene (string sceneName, LeaderboardId leaderboardId, float time, bool showLoading)
	{
		// Detaching comes first because DontDestroyOnLoad only works on root objects.
		transform.parent = null;
		data [SCENE_NAME_NEXT] = sceneName;
		data [SCENE_NAME_PREV] = SceneManager.GetActiveScene ().name;
		data [LEADERBOARD_ID] = LeaderboardIdExtensions.ToDescriptionString (leaderboardId);
		DontDestroyOnLoad (gameObject);
		Loading.LoadLevel (TROPHY_SCENE_NAME, time, showLoading);
	}

	/// <summary>
	/// Indexes the dictionary directly, so a parameter whose key was never stored throws
	/// KeyNotFoundException.
	/// </summary>
	public string GetValue (Param param)
	{
		switch (param) {
		case Param.nextSceneName:
			return data [SCENE_NAME_NEXT];
		case Param.prevSceneName:
			return data [SCENE_NAME_PREV];
		case Param.leaderboardId:
			return data [LEADERBOARD_ID];
		}
		return null;
	}
}
