/*
 * Gives an object an alive state that can be switched on and off. Born shows the object,
 * re-enables its colliders and restores its recorded gravity. Boom hides it, disables its
 * colliders and switches gravity off. Start records the Rigidbody and Rigidbody2D gravity settings
 * before calling Born, and each part is handled only when it is present. An optional animation
 * plays on each change, and boomTime keeps the time of the last Boom for subclasses.
 */
using UnityEngine;
using DG.Tweening;

public class DynamicObject : MonoBehaviour
{
	public Renderer meshRenderer;
    public SpriteRenderer spriteRenderer; 
    public AnimateObjects bornAnimation; 	
	public AnimateObjects boomAnimation; 
    protected float boomTime;    

    /// <summary>
    /// These are filled only in Start, so a Born call before Start restores them as zero and false.
    /// </summary>
    float default2DGravity;
    bool defaultUseGravity;

    protected bool isAlive = true;

    protected virtual void Start()
    {
        if(GetComponent<Rigidbody2D>()!= null){
            default2DGravity = GetComponent<Rigidbody2D>().gravityScale;
        }
        if(GetComponent<Rigidbody>()!= null){
            defaultUseGravity = GetComponent<Rigidbody>().useGravity;
        }
		Born();
	}

	public virtual void Born()
	{
		isAlive = true;
		if (meshRenderer != null)
			meshRenderer.enabled = true;  
        if (spriteRenderer != null)
            spriteRenderer.enabled = true;  
        if (GetComponent<Collider>() != null)
            GetComponent<Collider>().enabled = true;  
        if (GetComponent<Rigidbody>() != null)
            GetComponent<Rigidbody>().useGravity = defaultUseGravity;  
        if (GetComponent<Collider2D>() != null)
            GetComponent<Collider2D>().enabled = true;  
        if (GetComponent<Rigidbody2D>() != null)
            GetComponent<Rigidbody2D>().gravityScale = default2DGravity;  
		if (bornAnimation != null)
			bornAnimation.Animate();			
	}

	public void Boom()
	{        
		// The isAlive guard turns repeated Boom calls into no-ops until Born runs again, so
		// boomTime keeps the time of the first hit.
		if (isAlive)
        {
            boomTime = Time.time;
            isAlive = false;
            if (GetComponent<Rigidbody>() != null)
                GetComponent<Rigidbody>().velocity = Vector3.zero;
            if (meshRenderer != null)
                meshRenderer.enabled = false;
            if (spriteRenderer != null)
                spriteRenderer.enabled = false;
            if (GetComponent<Collider>() != null)
                GetComponent<Collider>().enabled = false;
            if (GetComponent<Rigidbody>() != null)
                GetComponent<Rigidbody>().useGravity = false;
            if (GetComponent<Collider2D>() != null)
                GetComponent<Collider2D>().enabled = false;
            if (GetComponent<Rigidbody2D>() != null)
                GetComponent<Rigidbody2D>().gravityScale = 0;
			if (boomAnimation != null)
				boomAnimation.Animate();			
		}
	}
}
