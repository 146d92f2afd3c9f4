/*
 * Scales the attached Rigidbody2D's mass, gravity scale and drags once in Awake by these factors;
 * 1 leaves a value unchanged, and a mass factor of 1.5 turns 2 into 3.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class Rigidbody2DMultiplayer : MonoBehaviour
{ 
	public float mass = 1;
	public float gravityScale = 1;
    public float linearDrag = 1;
    public float angularDrag = 1;

    void Awake(){
    	var r2D = GetComponent<Rigidbody2D>();
    	r2D.mass *= mass;
    	r2D.gravityScale *= gravityScale;
        r2D.drag *= linearDrag;
        r2D.angularDrag *= angularDrag;
    }
}
