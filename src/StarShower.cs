/*
 * Shows or hides one star of a three-star rating. Refresh loads the current level's Progress, or
 * the named level's, counts its stars, and raises onActive if enough are earned, otherwise
 * onDisabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class StarShower : MonoBehaviour
{
	public enum StarNumber
	{
		Number1,
		Number2,
		Number3
	}

	/// <summary>
	/// Passed to CountOfStars to choose which star count is read.
	/// </summary>
	public bool best;

	[HeavyDutyInspector.HideConditional(false, "currentLevel", true)]
	public string levelName;
	public bool currentLevel = true;
	public StarNumber star;

	public UnityEvent onActive;
	public UnityEvent onDisabled;

	public bool autoRefresh;

	/// <summary>
	/// With autoRefresh, the star updates each time the object is enabled.
	/// </summary>
	private void OnEnable()
	{
		if (autoRefresh)
		{
			Refresh();
		}
	}

	private bool Visible()
	{
		Progress progress;

		if (currentLevel)
		{
			progress = ProgressSaver.Instance.GetProgress();
		}
		else
		{
			progress = ProgressSaver.Load(levelName);
		}

		// Star N is lit when the count is at least N. For example, a count of 2 lights Number1 and
		// Number2 but not Number3.
		int count = progress.CountOfStars(best);
		if (star == StarNumber.Number1 && count > 0)
		{
			return true;
		}

		if (star == StarNumber.Number2 && count > 1)
		{
			return true;
		}

		if (star == StarNumber.Number3 && count > 2)
		{
			return true;
		}

		return false;
	}

	public void Refresh()
	{
		if (Visible())
		{
			if (onActive != null)
			{
				onActive.Invoke();
			}
		}
		else
		{
			if (onDisabled != null)
			{
				onDisabled.Invoke();
			}
		}
	}

}
