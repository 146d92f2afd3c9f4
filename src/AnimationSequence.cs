/*
 * Start runs as a coroutine that waits DelayBeforeStart seconds, then invokes each sequence event
 * in order and pauses after each one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AnimationSequence : MonoBehaviour
{
    public Button.ButtonClickedEvent[] sequence;
	public float DelayBeforeStart = 1;
	/// <summary>
	/// Entry i is the pause after sequence[i], so this list needs at least as many entries as
	/// sequence.
	/// </summary>
	public List<float> Duration = new List<float>();
	// Use this for initialization

	IEnumerator Start () {
		yield return new WaitForSeconds (DelayBeforeStart);
		for (int i = 0; i < sequence.Length; i++) {
			sequence[i].Invoke();
			yield return new WaitForSeconds (Duration [i]);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
