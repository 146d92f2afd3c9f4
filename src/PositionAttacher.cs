/*
 * Makes this object follow target on the flagged axes, adding globalOffset, and can also copy the
 * target's rotation; physix moves the update from LateUpdate to FixedUpdate.
 */
using UnityEngine;
using Project.Template;

public class PositionAttacher : MonoBehaviour
{
	public Transform target;
	public Vector3 globalOffset;
	public bool physix;
	public Freeze freezePosition = new Freeze();
	public bool freezeRotation = true;

	[System.Serializable]
	public class Freeze{
		public bool x = true, y = true, z = true;
	}

	void Awake(){
		if(target == null)
		{
			gameObject.LogError("target is empty! Please select a target or delete " + typeof(PositionAttacher).Name);
		}
	}

	void LateUpdate()
	{			
		if(!physix)
		{
			UpdatePosition();
		}
	}
	void FixedUpdate()
	{		
		if(physix)
		{
			UpdatePosition();
		}
	}

	void UpdatePosition()
	{
		if(freezePosition.x || freezePosition.y || freezePosition.z)
		{			
			// A true flag follows the target and false keeps this object's own coordinate: target
			// (1,2,3), offset (0,1,0), flags x and y only, and own z 5 give (1,3,5).
			var nextPosition = new Vector3(
				freezePosition.x ? target.position.x + globalOffset.x : transform.position.x, 
				freezePosition.y ? target.position.y + globalOffset.y : transform.position.y, 
				freezePosition.z ? target.position.z + globalOffset.z : transform.position.z 
				);
			transform.position = nextPosition;
		}
		if(freezeRotation)
		{
			transform.rotation = target.rotation;
		}
	}	
}
