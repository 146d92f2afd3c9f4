/*
 * Toggles pause. Pausing activates the menu through OnStateChanged, plays an animation, raises the
 * static start event and pauses TimeUtils. Resuming reverses these steps and raises the complete
 * event.
 */
using UnityEngine;

public class PauseMenu : GameObjectActivator
{
	public delegate void OnPauseActivation();

	public static OnPauseActivation onPauseActivationStart;

	public static OnPauseActivation onPauseActivationComplete;

	public AnimateObjects onPauseAnimation;

	public AnimateObjects onResumeAnimation;

	private bool isPause;

	public iTween.EaseType easyType = iTween.EaseType.linear;

	private void Awake()
	{
		// isPause is false here, so the menu starts in its unpaused state.
		OnStateChanged(isPause);
	}

	public void OnChange()
	{
		if (isPause)
		{
			OnResume();
		}
		else
		{
			OnPause();
		}
	}

	public void OnPause()
	{
		isPause = true;
		OnStateChanged(true);
		if (onPauseAnimation != null)
		{
			onPauseAnimation.Animate();
		}
		// Start listeners run before time is paused.
		if (onPauseActivationStart != null)
		{
			onPauseActivationStart();
		}
		TimeUtils.Instance.Pause();
	}

	public void OnResume()
	{
		isPause = false;
		OnStateChanged(false);
		if (onResumeAnimation != null)
		{
			onResumeAnimation.Animate();
		}
		TimeUtils.Instance.UnPause();
		// Complete listeners run only after TimeUtils has unpaused.
		if (onPauseActivationComplete != null)
		{
			onPauseActivationComplete();
		}
	}

}
