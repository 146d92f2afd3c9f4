/*
 * While an object with a PlayerEngine is inside, its vertical power is disabled and its speed and
 * horizontal smoothing are scaled. Leaving undoes both changes.
 */
using UnityEngine;

public class VerticalEnginePowerDisabler : AdvancedTrigger
{
	public float speedMultiplier = 1f;
	public float xSmoothMultiplier = 1f;

	protected override void OnEnter(GameObject gObject)
	{
		base.OnEnter(gObject);

		PlayerEngine playerEngine = gObject.GetComponent<PlayerEngine>();
		if (playerEngine)
		{
			playerEngine.verticalPowerEnable = false;

			playerEngine.speed *= speedMultiplier;
			playerEngine.xSmoothGoing *= xSmoothMultiplier;
			playerEngine.xSmoothStopping *= xSmoothMultiplier;
		}

	}

	protected override void OnExit(GameObject gObject)
	{
		base.OnExit(gObject);

		PlayerEngine playerEngine = gObject.GetComponent<PlayerEngine>();
		if (playerEngine)
		{
			playerEngine.verticalPowerEnable = true;

			// Division reverses the entry scaling. For example, speed 10 times 0.5 becomes 5 on
			// entry and returns to 10 on exit. A multiplier of 0 zeroes the values, and 0/0 leaves
			// them NaN.
			playerEngine.speed /= speedMultiplier;
			playerEngine.xSmoothGoing /= xSmoothMultiplier;
			playerEngine.xSmoothStopping /= xSmoothMultiplier;
		}
	}

}
