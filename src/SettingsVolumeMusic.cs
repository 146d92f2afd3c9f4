/*
 * Binds a Slider to the music volume. The saved value initialises the slider and the mixer's
 * exposed parameter, and every slider change updates both the mixer and PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class SettingsVolumeMusic : MonoBehaviour
{
	private const string KEY = "settings_music_volume";
	public const string PARAMETER = "MusicVolume";

	private Slider slider;

	public AudioMixer audioMixer;

	public static float Volume()
	{
		// Returns 0 when nothing is saved. It is used as a raw mixer parameter value, with no
		// conversion.
		return PlayerPrefs.GetFloat(KEY, 0);
	}

	private static void SetVolume(float value)
	{
		PlayerPrefs.SetFloat(KEY, value);
	}

	private void Start()
	{
		slider = GetComponent<Slider>();

		float volume = Volume();
		// This assignment comes before AddListener, so initialising the slider does not trigger a
		// save.
		slider.value = volume;

		audioMixer.SetFloat(PARAMETER, volume);

		slider.onValueChanged.AddListener(OnValueChanged);
	}

	private void OnValueChanged(float volume)
	{
		audioMixer.SetFloat(PARAMETER, volume);
		SetVolume(volume);
	}

	private void OnDestroy()
	{
		slider.onValueChanged.RemoveListener(OnValueChanged);
	}

}
