/*
 * The frame key is released, invokes onUp on this object's AdvancedButton and TouchKitButton,
 * whichever exist.
 */
using UnityEngine;

public class OnKeyUp : MonoBehaviour
{

	public KeyCode key;

	AdvancedButton button;
	private TouchKitButton touchKitButton;

	private void Start()
	{
		// Components are looked up once in Start, so ones added later are not seen.
		button = GetComponent<AdvancedButton>();
		touchKitButton = GetComponent<TouchKitButton>();
	}

	private void Update()
	{
		if (Input.GetKeyUp(key))
		{
			if (button != null && button.onUp != null)
			{
				button.onUp.Invoke();
			}

			if (touchKitButton != null && touchKitButton.onUp != null)
			{
				touchKitButton.onUp.Invoke();
			}
		}
	}
}
