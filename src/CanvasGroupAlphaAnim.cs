/*
 * Fades a CanvasGroup's alpha between two values with an iTween value tween, started when the
 * AnimateObjects animation runs.
 */
using UnityEngine;

public class CanvasGroupAlphaAnim : AnimateObjects
{
	public float from;
	public float to;
	public float time;
	public CanvasGroup target;

	public iTween.EaseType easyType;

	protected override void ExecuteAnimation()
	{
		base.ExecuteAnimation();
		iTween.ValueTo(target.gameObject, iTween.Hash(
			"from", from,
			"to", to,
			"time", time,
			"easetype", easyType,
			"onupdatetarget", gameObject,
			"onupdate", "OnUpdate"
		));
	}

	/// <summary>
	/// iTween calls this by name on each step, so the name and the float parameter must stay as
	/// they are.
	/// </summary>
	private void OnUpdate(float value)
	{
		target.alpha = value;
	}
}
