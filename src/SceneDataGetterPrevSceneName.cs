/*
 * On enable, takes sceneName from the stored previous scene name when one is present, otherwise
 * keeps its inspector value, and copies it to any sibling SceneChangeTrigger.
 */
using UnityEngine;

public class SceneDataGetterPrevSceneName : SceneDataGetter
{
	public string sceneName;

	protected override void OnEnable ()
	{
		base.OnEnable ();
		if (dataTransfer && dataTransfer.data.ContainsKey (SceneDataTransfer.SCENE_NAME_PREV)) {
			sceneName = dataTransfer.data [SceneDataTransfer.SCENE_NAME_PREV];
		}
		SceneChangeTrigger trigger = GetComponent<SceneChangeTrigger> ();
		if (trigger) {
			trigger.sceneName = sceneName;
		}
	}
}
