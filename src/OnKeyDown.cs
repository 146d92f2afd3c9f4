/*
 * The frame key goes down, invokes onDown on this object's AdvancedButton and TouchKitButton,
 * whichever exist.
 */
using UnityEngine;

public class OnKeyDown : MonoBehaviour
{

	public KeyCode key;

	private AdvancedButton button;
	private TouchKitButton touchKitButton;

	private void Start()
	{
		// Either component may be missing; both are looked up only once.
		button = GetComponent<AdvancedButton>();
		touchKitButton = GetComponent<TouchKitButton>();
	}

	private void Update()
	{
		if (Input.GetKeyDown(key))
		{
			if (button != null && button.onDown != null)
			{
				button.onDown.Invoke();
			}

			if (touchKitButton != null && touchKitButton.onDown != null)
			{
				touchKitButton.onDown.Invoke();
			}
		}
	}
}
