/*
 * Public methods, callable from UI events, that each open a fixed web page through
 * Application.OpenURL.
 */
using UnityEngine;

public class ButtonLogic : MonoBehaviour
{

	public void OpenFacebookPage()
	{
		Application.OpenURL("https://www.facebook.com/Example-Studio-0000000000000000/");
	}

	public void OpenTwitterPage()
	{
		Application.OpenURL("https://twitter.com/examplestudio");
	}

}
