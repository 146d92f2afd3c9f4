using UnityEngine;

/// <summary>
/// Starts this object's iTween effect: the effect component (e.g. LevelPointPathiTween) waits
/// disabled and starts its tween once enabled.
/// </summary>
public class iTweenActivator : MonoBehaviour
{
	public Behaviour effect;

	public void Enter(GameObject gObject)
	{
		effect.enabled = true;
	}
}
