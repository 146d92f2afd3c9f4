/*
 * Moves a layer by the ParallaxCamera's travel divided by offset, or multiplied by it when reverse
 * is set; for example, offset 2 and camera travel of 10 move the layer 5, or 20 when reversed.
 * With orthographicSize set, zoom also shifts the layer along its starting direction from the
 * camera and scales it by the camera's size ratio. The layer keeps its own z.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{
	public float offset;
	public bool reverse;
	public bool orthographicSize;

	ParallaxCamera parallaxCamera;
	Vector3 buffer;

	Vector3 defaultPos;
	Vector3 defaultDif;
	Vector3 defaultScale;
	Vector3 defaultDir;

	void OnDrawGizmos ()
	{
		// Editor-time clamp that keeps offset at least 1.
		if (offset < 1) {
			offset = 1;
		}
	}

	void Start ()
	{

		parallaxCamera = Camera.main.GetComponent<ParallaxCamera> ();
	
		defaultPos = new Vector3 (transform.position.x, transform.position.y, transform.position.z);
		defaultDif = parallaxCamera.transform.position - defaultPos;
		defaultDir = defaultDif.normalized;
		defaultScale = transform.localScale;
	}

	void LateUpdate ()
	{
		if (reverse) {
			buffer = parallaxCamera.distanceFromStart * offset;
		} else {
			buffer = parallaxCamera.distanceFromStart / offset;
		}
		buffer += defaultPos;
		
		if (orthographicSize) {
			var scale = parallaxCamera.ratioSize;
			var size = reverse ? parallaxCamera.differenceFromSize * offset : parallaxCamera.differenceFromSize / offset;
			buffer += defaultDir * size;
			transform.localScale = defaultScale * scale;
		}
		buffer.z = transform.position.z;
		transform.position = buffer;
	}
}
