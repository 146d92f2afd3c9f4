/*
 * Destroys the persisted SceneDataTransfer object when this component is destroyed.
 */
using UnityEngine;


public class SceneDataCollector : SceneDataGetter
{
	void OnDestroy ()
	{
		if (dataTransfer)
			Destroy (dataTransfer.gameObject);		
	}
}
