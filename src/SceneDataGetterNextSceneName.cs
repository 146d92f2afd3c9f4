/*
 * On enable, replaces the sibling SceneChangeTrigger's scene name with the stored next scene name,
 * but only when one is stored.
 */
using UnityEngine;


public class SceneDataGetterNextSceneName : SceneDataGetter
{

	protected override void OnEnable ()
	{
		base.OnEnable ();
		var nextSceneName = GetData (SceneDataTransfer.SCENE_NAME_NEXT);
		var changeTrigger = GetComponent<SceneChangeTrigger> ();
		if (nextSceneName != null)
			changeTrigger.sceneName = nextSceneName;
	}
}
