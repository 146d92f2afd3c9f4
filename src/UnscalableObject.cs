/*
 * Keeps the object's world-space mirroring as it was at Start. On each physics step it flips the
 * local scale on any axis whose world scale has changed sign.
 */
using UnityEngine;

public class UnscalableObject : MonoBehaviour
{
	private Vector3 startScale;

	private void Start()
	{
		startScale = transform.lossyScale;
	}

	private void FixedUpdate()
	{
		// Only signs are compared, and a zero never counts as flipped, so changes in size pass
		// through unchanged.
		bool flippedX = (transform.lossyScale.x > 0f && startScale.x < 0f) || (transform.lossyScale.x < 0f && startScale.x > 0f);
		bool flippedY = (transform.lossyScale.y > 0f && startScale.y < 0f) || (transform.lossyScale.y < 0f && startScale.y > 0f);
		bool flippedZ = (transform.lossyScale.z > 0f && startScale.z < 0f) || (transform.lossyScale.z < 0f && startScale.z > 0f);
		if (flippedX || flippedY || flippedZ)
		{
			float x = transform.localScale.x;
			float y = transform.localScale.y;
			float z = transform.localScale.z;
			transform.localScale = new Vector3(flippedX ? -x : x, flippedY ? -y : y, flippedZ ? -z : z);
		}
	}
}
