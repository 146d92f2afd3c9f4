/*
 * Turns physics contacts into inspector events. Every 3D or 2D collision or trigger enter goes
 * through OnEnter, and every exit through OnExit, and each raises its UnityEvent. Subclasses
 * override these two virtual methods to act on the touching object, and call the base to keep the
 * events.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Collider2D))]
public class AdvancedTrigger : MonoBehaviour
{
	public UnityEvent onEnter;
	public UnityEvent onExit;

	private void Awake()
	{
		ValidateUtils.Validate(gameObject, onEnter);
		ValidateUtils.Validate(gameObject, onExit);
	}


	/// <summary>
	/// gObject is the other object in the contact; the base implementation does not use it.
	/// </summary>
	protected virtual void OnEnter(GameObject gObject)
	{
		if (onEnter != null)
		{
			onEnter.Invoke();
		}
	}

	protected virtual void OnExit(GameObject gObject)
	{
		if (onExit != null)
		{
			onExit.Invoke();
		}
	}

	private void OnCollisionEnter(Collision collision)
	{
		OnEnter(collision.gameObject);
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		OnEnter(collision.gameObject);
	}

	private void OnTriggerEnter(Collider other)
	{
		OnEnter(other.gameObject);
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		OnEnter(other.gameObject);
	}

	private void OnCollisionExit(Collision collision)
	{
		OnExit(collision.gameObject);
	}

	private void OnCollisionExit2D(Collision2D collision)
	{
		OnExit(collision.gameObject);
	}

	private void OnTriggerExit(Collider other)
	{
		OnExit(other.gameObject);
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		OnExit(other.gameObject);
	}

}
