using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Base of the components that play an effect when something happens. Animate() runs the effect
/// through ExecuteAnimation(), which subclasses extend; todo is raised each time.
/// </summary>
public class AnimateObjects : MonoBehaviour
{
	/// <summary>
	/// Whether effects run on scaled time; false lets them run while the game is paused.
	/// </summary>
	public bool timeScaled = true;

	public UnityEvent todo = new UnityEvent();

	protected virtual void Awake()
	{
	}

	public void Animate()
	{
		ExecuteAnimation();
	}

	protected virtual void ExecuteAnimation()
	{
		if (todo != null)
		{
			todo.Invoke();
		}
	}
}
