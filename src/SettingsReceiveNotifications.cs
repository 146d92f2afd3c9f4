/*
 * Binds a Toggle to a saved notifications flag. Turning it off clears all local notifications, and
 * turning it back on re-initialises them.
 */
using UnityEngine.UI;
using UnityEngine;

[RequireComponent(typeof(Toggle))]
public class SettingsReceiveNotifications : MonoBehaviour
{
	private const string KEY = "settings_receive_notifications";

	private Toggle toggle;

	public static bool ReceiveNotifications()
	{
		// A missing key counts as 1, so notifications stay on until the player turns them off.
		return PlayerPrefs.GetInt(KEY, 1) == 1;
	}

	private static void SetReceiveNotifications(bool value)
	{
		// This is read before SetInt, which would overwrite the old value. It is true only for an
		// off-to-on change.
		bool reenabled = value && !ReceiveNotifications();
		PlayerPrefs.SetInt(KEY, value ? 1 : 0);
		if (!value)
		{
			LocalNotificationInitializer.ClearAllNotifications();
		}
		if (reenabled)
		{
			LocalNotificationInitializer.ReinitAllNotifications();
		}
	}

	private void Start()
	{
		toggle = GetComponent<Toggle>();
		toggle.isOn = ReceiveNotifications();
		toggle.onValueChanged.AddListener(OnValueChanged);
	}

	private void OnValueChanged(bool value)
	{
		SetReceiveNotifications(value);
	}

	private void OnDestroy()
	{
		toggle.onValueChanged.RemoveListener(OnValueChanged);
	}

}
