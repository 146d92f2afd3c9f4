using UnityEngine;

public class AutoLanguageSelector : MonoBehaviour
{
    void Awake(){
        UpdateCurrentLanguage();
    }

	public static void UpdateCurrentLanguage()
	{
	}
}
