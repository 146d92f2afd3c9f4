/*
 * Fires a randomly chosen trigger from triggers on this object's Animator each time Invoke is
 * called.
 */
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;

[RequireComponent(typeof(Animator))]
public class AnimatorTriggerRandomizer : MonoBehaviour {

    [ReorderableArray]
    public string[] triggers;

    Animator animator;

    // Use this for initialization
    void Start () {
        animator = this.GetComponent<Animator>();
    }
	
	/// <summary>
	/// Needs Start to have cached the animator and a non-empty triggers array.
	/// </summary>
	public void Invoke() {
        animator.SetTrigger(triggers[UnityEngine.Random.Range(0,triggers.Length)]);
    }
}
