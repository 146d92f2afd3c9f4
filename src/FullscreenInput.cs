/*
 * Two TouchKit buttons that each cover one half of the screen, left and right. Pixel sizes are
 * divided by TouchKit's runtime scale modifier to give TouchKit units.
 */
using UnityEngine;

public class LeftFullscreenButton : TouchKitButton
{
	protected override void Awake()
	{
		base.Awake();
		Vector2 runtimeScaleModifier = TouchKit.instance.runtimeScaleModifier;
		// Example: a 1920x1080 screen with modifier (2,2) gives a rect at x 0 sized 480x540, and
		// the right button starts at x 480.
		rect = new TKRect(0, 0, (Screen.width / 2f) / runtimeScaleModifier.x, (Screen.height) / runtimeScaleModifier.y);
	}

}

public class RightFullscreenButton : TouchKitButton
{
	protected override void Awake()
	{
		base.Awake();
		Vector2 runtimeScaleModifier = TouchKit.instance.runtimeScaleModifier;
		rect = new TKRect(Screen.width / 2f / runtimeScaleModifier.x, 0, (Screen.width / 2f) / runtimeScaleModifier.x, (Screen.height) / runtimeScaleModifier.y);
	}

}
