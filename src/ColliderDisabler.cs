/*
 * Turns off this object's 2D collider on its first collision, so later contacts pass through it.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class ColliderDisabler : MonoBehaviour {
	void OnCollisionEnter2D(Collision2D other) 
	{		
		GetComponent<Collider2D> ().enabled = false;
	}
}
