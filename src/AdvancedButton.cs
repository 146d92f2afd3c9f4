/*
 * Extends AnalyticsButton so one UI button raises separate events for pointer down, pointer up and
 * a full click. Awake validates all three events after the base setup.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class AdvancedButton : AnalyticsButton
{
	public Button.ButtonClickedEvent onDown;
	public Button.ButtonClickedEvent onUp;

	protected override void Awake()
	{
		base.Awake();
		ValidateUtils.Validate(gameObject, onDown);
		ValidateUtils.Validate(gameObject, onClick);
		ValidateUtils.Validate(gameObject, onUp);
	}

	public override void OnPointerClick(PointerEventData eventData)
	{
		if (onClick != null)
		{
			base.OnPointerClick(eventData);
		}
	}

	/// <summary>
	/// The base press handler is not called, so only onDown reacts to the press.
	/// </summary>
	public override void OnPointerDown(PointerEventData eventData)
	{
		if (onDown != null)
		{
			onDown.Invoke();
		}
	}

	public override void OnPointerUp(PointerEventData eventData)
	{
		if (onUp != null)
		{
			onUp.Invoke();
		}
	}
}
