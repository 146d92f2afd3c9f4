/*
 * Pushes the Rigidbody with WASD each frame. Each axis is -1, 0 or 1, so opposite keys cancel, and
 * the force is scaled by speed and deltaTime.
 */
using UnityEngine;

public class MoveCamera : MonoBehaviour
{
		public float speed;

		Vector3 power = Vector3.zero;

		void Update ()
		{
				power = Vector3.zero;
				power.x += Input.GetKey (KeyCode.D) ? 1 : 0;
				power.x -= Input.GetKey (KeyCode.A) ? 1 : 0;
				power.y += Input.GetKey (KeyCode.W) ? 1 : 0;
				power.y -= Input.GetKey (KeyCode.S) ? 1 : 0;
				
				GetComponent<Rigidbody> ().AddForce (power * speed * Time.deltaTime, ForceMode.Acceleration);
		}
}
