/*
 * Plays its animation when a collision or trigger involves an object whose layer is in mask.
 */
using UnityEngine;
using Project.Template;

[RequireComponent(typeof(Collider2D))]
public class AnimationTrigger : AnimateObjects
{
	/// <summary>
	/// -1 sets every bit, so all layers match and the Awake check is skipped.
	/// </summary>
	public LayerMask mask = -1;

	protected override void Awake()
	{
		base.Awake();

		if (mask != -1)
		{
			// Scans all 32 Unity layers and logs an error for each layer in mask whose collisions
			// with this object's layer are ignored in the Physics matrix.
			for (int i = 0; i < 32; i++)
			{
				bool maskContains = mask.CheckLayermask(i);
				bool collides = !Physics.GetIgnoreLayerCollision(i, gameObject.layer);
				if (maskContains && !collides)
				{
					gameObject.LogError("Impossible Collision detected in mask. Layer:" + LayerMask.LayerToName(i));
				}
			}
		}
	}

	protected virtual void OnDetect(GameObject other)
	{
		if (mask.CheckLayermask(other))
		{
			Animate();
		}
	}

	private void OnCollisionEnter(Collision collision)
	{
		OnDetect(collision.gameObject);
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		OnDetect(collision.gameObject);
	}

	private void OnTriggerEnter(Collider other)
	{
		OnDetect(other.gameObject);
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		OnDetect(other.gameObject);
	}
}
