/*
 * Copies this component's enabled state onto other objects. Enabling activates activateObjects and
 * deactivates deactivateObjects, disabling does the reverse, and then the matching UnityEvent
 * fires.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnEnableTrigger : MonoBehaviour
{
	public UnityEvent onEnable;
	public UnityEvent onDisable;
	public GameObject[] activateObjects;
	public GameObject[] deactivateObjects;

	protected virtual void OnEnable()
	{
		ActivateObjects(true);
		if (onEnable != null) onEnable.Invoke();
	}

	protected virtual void OnDisable()
	{
		ActivateObjects(false);
		if (onDisable != null) onDisable.Invoke();
	}

	protected virtual void ActivateObjects(bool active)
	{
		// Empty or destroyed entries fail Unity's bool check and are skipped.
		foreach (var item in activateObjects)
			if (item)
				item.SetActive(active);
		foreach (var item in deactivateObjects)
			if (item)
				item.SetActive(!active);
	}

}
