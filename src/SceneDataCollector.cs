using UnityEngine;


public class SceneDataCollector : SceneDataGetter
{
	void OnDestroy ()
	{
		Destroy (dataTransfer.gameObject);		
	}
}
