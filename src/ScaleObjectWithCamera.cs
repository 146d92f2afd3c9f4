/*
 * Rescales an object logarithmically as the camera's orthographic size changes and spreads it
 * horizontally from the camera by the same factor. Each Update resets the scale and the x position
 * to their start values before applying the factor, so changes never compound.
 */
using UnityEngine;

public class ScaleObjectWithCamera : MonoBehaviour
{
	public Camera camera;
	public float strength = 3;
	float startSize;
	Vector3 startScale;

	Vector3 startPosition;

	void Awake ()
	{
		startSize = camera.orthographicSize;
		startScale = transform.localScale;

		startPosition = transform.position;
	}

	void Update ()
	{
		var scale = camera.orthographicSize / startSize;
		// With strength 3, an unchanged size gives log3(3)=1, and a doubled size gives
		// log3(4)≈1.26.
		var logScale = Mathf.Log (scale + strength - 1, strength);

		transform.localScale = startScale;
		transform.position = new Vector3 (startPosition.x , transform.position.y, transform.position.z);
		Scale (logScale);
	}

	private void Scale (float scale)
	{
		Vector3 objPos = transform.position;

		Vector3 camPos = camera.transform.position;

		Vector3 oldScale = transform.localScale;
		Vector3 newScale = transform.localScale * scale;

		Vector3 difference = objPos - camPos;

		Vector3 transDif = difference * scale + camPos;

		transDif.y = transform.position.y;
		transDif.z = transform.position.z;

		transform.localScale = newScale;

		transform.position =  transDif;
	}
}
