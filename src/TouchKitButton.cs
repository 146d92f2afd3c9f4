/*
 * Wraps a TouchKit button recognizer over rect. It raises onDown when a touch selects it, and onUp
 * when the touch leaves or lifts inside. The recognizer is built in Update once the RectTransform
 * has a non-zero size, and removed on destroy.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(RectTransform))]
public class TouchKitButton : MonoBehaviour
{
	public UnityEvent onDown;
	public UnityEvent onUp;


	/// <summary>
	/// Subclasses set this in Awake; it must be ready before the Update that builds the recognizer.
	/// </summary>
	protected TKRect rect;
	private TKButtonRecognizer recognizer;
	private RectTransform rectTransform;


	protected virtual void Awake()
	{
		rectTransform = GetComponent<RectTransform>();
	}

	private void Init()
	{
		recognizer = new TKButtonRecognizer(rect, 0f);

		recognizer.onSelectedEvent += r =>
		{
			// The recognizer stays registered while the object is inactive or this component is
			// disabled, so each handler checks both.
			if (gameObject.activeInHierarchy && enabled && onDown != null)
			{
				onDown.Invoke();
			}
		};
		recognizer.onDeselectedEvent += r =>
		{
			if (gameObject.activeInHierarchy && enabled && onUp != null)
			{
				onUp.Invoke();
			}
		};
		recognizer.onTouchUpInsideEvent += r =>
		{
			if (gameObject.activeInHierarchy && enabled && onUp != null)
			{
				onUp.Invoke();
			}
		};
		TouchKit.addGestureRecognizer(recognizer);
	}

	private void Update()
	{
		if (rectTransform.sizeDelta != Vector2.zero && recognizer == null)
		{
			Init();
		}
	}

	private void OnDestroy()
	{
		TouchKit.removeGestureRecognizer(recognizer);
	}

}
