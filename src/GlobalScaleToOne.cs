/*
 * Sets the local scale once, at Start, so the world scale becomes one. For example, local 2 under
 * a parent of 3 gives lossy 6, so the new local scale is 2/6 = 0.333.
 */
using UnityEngine;

public class GlobalScaleToOne : MonoBehaviour 
{
	void Start () 
	{
		transform.localScale = new Vector3(transform.localScale.x / transform.lossyScale.x, 
		                                   transform.localScale.y / transform.lossyScale.y, 
		                                   transform.localScale.z / transform.lossyScale.z);
	}
}
