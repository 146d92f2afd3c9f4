/*
 * On Start, sets the device screen sleep timeout: never sleep when flagged, otherwise the
 * sleepTimeout value.
 */
using UnityEngine;

public class ScreenSleep : MonoBehaviour {

	public bool neverSleep;
	public int sleepTimeout;

	void Start () {
		if (neverSleep)
		{
			Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;
		}
		else
		{
			Screen.sleepTimeout = sleepTimeout;
		}
	}
}
