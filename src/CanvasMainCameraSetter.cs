/*
 * Assigns the scene's main camera as the world camera of the attached Canvas at Start.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Canvas))]
public class CanvasMainCameraSetter : MonoBehaviour
{

	#region MonoBehaviour implementation
	
	void Start ()
	{
		var canvas = GetComponent<Canvas> ();
		canvas.worldCamera = Camera.main;
	}

	#endregion
}
