/*
 * Shows this dialog object on enable only after enough game starts, and only while the stored
 * answer is neither NEVER nor RATED. The button handlers store the answer in PlayerPrefs and hide
 * the object.
 */
using UnityEngine;
using UnityEngine.Events;
using Project.Template;

public class LoveMelveNia : MonoBehaviour
{
	const string KEY = "LOVE_MELVENIA_DIALOG_RESULT";
	const int NOTHING = 1;
	const int LATER = 2;
	const int NEVER = 3;
	const int RATED = 4;
	public int minimalGameStartsCount = 2;

    public UnityEvent onDisable;

	void OnEnable()
	{
		Refresh();
	}

	void Refresh()
	{
		int count = Initializer.CountOfGameStarted();
		int result = PlayerPrefs.GetInt(KEY, NOTHING);
		// LATER does not block the dialog, so it shows again on the next enable; with
		// minimalGameStartsCount 2 and count 1 it is hidden and onDisable fires.
		bool needShow =  (minimalGameStartsCount <= count) && (result != NEVER) && (result != RATED);
		gameObject.Log("COUNT: " + count);
        gameObject.SetActive(needShow);
        if (!needShow && onDisable != null)
            onDisable.Invoke();
	}

	public void UserDoesntLike()
	{
		PlayerPrefs.SetInt(KEY, NEVER);
		gameObject.SetActive (false);
	}

	public void UserDoesntWantToLikeNow()
	{
		PlayerPrefs.SetInt(KEY, LATER);
		gameObject.SetActive (false);
	}

	public void UserRated()
	{
		PlayerPrefs.SetInt(KEY, RATED);
		gameObject.SetActive (false);
		Application.OpenURL("market://details?id=com.evil.cogs.game");		
	}
}
