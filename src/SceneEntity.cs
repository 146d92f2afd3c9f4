/*
 * Serializable pairing of a scene name with its Progress.
 */
using UnityEngine;

[System.Serializable]
public class SceneEntity
{
	public string name;
	public Progress progress;
}
