/*
 * Publishes how far the camera has moved from its Awake position, and how its orthographic size
 * compares with the size it had before Awake resized it, for Parallax layers to read.
 */
using UnityEngine;

public class ParallaxCamera : MonoBehaviour
{
	public float ratioSize;
	public float differenceFromSize;
	public Vector2 distanceFromStart = Vector2.zero;
	Vector2 defaultPos;
	public int heightScale = 100;
	float defaultSize;
	Camera mainCamera;

	void Awake ()
	{
		mainCamera = GetComponent<Camera> ();
		defaultPos =  new Vector2 (transform.position.x, transform.position.y);

		defaultSize = mainCamera.orthographicSize;

		if (heightScale > 0 && mainCamera != null) {
			// With heightScale 100 and a 1080-pixel-high screen, this sets size 5.4, so one world
			// unit spans 100 pixels.
			mainCamera.orthographicSize = Screen.height / (float)(heightScale * 2);
		}
	}
	
	void Update ()
	{	
		distanceFromStart.Set (transform.position.x - defaultPos.x, transform.position.y - defaultPos.y);
		ratioSize = mainCamera.orthographicSize / defaultSize;
		differenceFromSize = defaultSize - mainCamera.orthographicSize;
	}
}
