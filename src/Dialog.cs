/*
 * Plays a panel's open and close animations through Animator triggers and tracks whether the panel
 * is open. It also logs show and hide analytics events and raises onOpen and onClose.
 */
using UnityEngine.Events;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class Dialog : MonoBehaviour
{

	public enum State
	{
		CLOSED,
		OPEN,
		HIDDEN
	}

	public UnityEvent onOpen;
	public UnityEvent onClose;

	private State state;

	private Animator animator;
	private const string OPEN_TRIGGER = "open";
	private const string CLOSE_TRIGGER = "close";


	private void Awake()
	{
		animator = GetComponent<Animator>();
		ValidateUtils.Validate(gameObject, onOpen);
		ValidateUtils.Validate(gameObject, onClose);
	}

	public void Open()
	{
		// If the object was inactive, the open trigger is skipped and the object is only
		// activated.
		if (gameObject.activeSelf)
		{
			animator.SetTrigger(OPEN_TRIGGER);
			// Resetting the opposite trigger stops a pending close from firing after this open.
			animator.ResetTrigger(CLOSE_TRIGGER);
		}
		gameObject.SetActive(true);
		
		state = State.OPEN;

		SuperAnalytics.AnalyticsLogEvent(gameObject, "show_" + gameObject.name, "none", -1, null);

		if (onOpen != null)
		{
			onOpen.Invoke();
		}

	}

	public void Close()
	{
		// Repeated closes are ignored, so events and analytics fire once per close. state starts
		// as CLOSED, the enum's first value, so Close before any Open does nothing. Close does not
		// deactivate the object.
		if (state != State.CLOSED)
		{
			animator.SetTrigger(CLOSE_TRIGGER);
			animator.ResetTrigger(OPEN_TRIGGER);

			state = State.CLOSED;

			SuperAnalytics.AnalyticsLogEvent(gameObject, "hide_" + gameObject.name, "none", -1, null);

			if (onClose != null)
			{
				onClose.Invoke();
			}
		}
	}

}
