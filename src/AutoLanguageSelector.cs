/*
 * Sets the localization language to the device's system language on Awake, and leaves the current
 * language unchanged when that language is not available.
 */
using UnityEngine;
using I2.Loc;

public class AutoLanguageSelector : MonoBehaviour
{
    void Awake(){
        UpdateCurrentLanguage();
    }

	public static void UpdateCurrentLanguage()
	{
		string language = Application.systemLanguage.ToString();
		if (LocalizationManager.HasLanguage(language))
		{
			LocalizationManager.CurrentLanguage = language;
		}
	}
}
