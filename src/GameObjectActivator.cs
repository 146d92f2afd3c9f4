/*
 * Shows one object group and hides the other: isActive true enables activateInPauseObjects and
 * disables deactivateInPauseObjects, false does the reverse, and null entries are skipped.
 */
using UnityEngine;

public class GameObjectActivator : MonoBehaviour
{
	public GameObject[] deactivateInPauseObjects;
	public GameObject[] activateInPauseObjects;

	public virtual void OnStateChanged(bool isActive)
	{
		foreach (var obj in activateInPauseObjects)
			if (obj != null)
				obj.SetActive(isActive);

		foreach (var obj in deactivateInPauseObjects)
			if (obj != null)
				obj.SetActive(!isActive);
	}
}
