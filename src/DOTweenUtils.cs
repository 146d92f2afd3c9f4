/*
 * Exposes Restart, which replays the selected DOTweenPath from the beginning, including its delay.
 */
using UnityEngine;
using DG.Tweening;
using HeavyDutyInspector;

public class DOTweenUtils : MonoBehaviour
{
	[ComponentSelection]
	public DOTweenPath path;

	public void Restart ()
	{
		path.DORestart (true);
	}
}
