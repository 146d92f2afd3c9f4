using UnityEngine;


public class SceneDataGetterNextSceneName : SceneDataGetter
{

	protected override void OnEnable ()
	{
		base.OnEnable ();
		var nextSceneName = dataTransfer.data [SceneDataTransfer.SCENE_NAME_NEXT];
		var changeTrigger = GetComponent<SceneChangeTrigger> ();
		changeTrigger.sceneName = nextSceneName;
	}
}
