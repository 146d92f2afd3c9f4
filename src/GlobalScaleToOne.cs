using UnityEngine;

public class GlobalScaleToOne : MonoBehaviour 
{
	void Start () 
	{
		transform.localScale = new Vector3(1f / transform.lossyScale.x, 
		                                   1f / transform.lossyScale.y, 
		                                   1f / transform.lossyScale.z);
	}
}
