/*
 * Finds a SceneDataTransfer on enable and reads values by key, returning null when no transfer
 * exists or the key is absent.
 */
using UnityEngine;

public class SceneDataGetter : MonoBehaviour
{

	protected SceneDataTransfer dataTransfer;

	protected virtual void OnEnable ()
	{
		dataTransfer = GameObject.FindObjectOfType<SceneDataTransfer> ();
	}

	public string GetData (string key)
	{
		if (dataTransfer && dataTransfer.data.ContainsKey (key)) {
			return dataTransfer.data [key];
		}
		return null;
	}
}
