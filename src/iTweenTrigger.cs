/*
 * Passes whatever enters its 2D trigger to iTweenActivator.Enter.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class iTweenTrigger : iTweenActivator
{
	private void OnTriggerEnter2D(Collider2D other)
	{
		Enter(other.gameObject);
	}
}
