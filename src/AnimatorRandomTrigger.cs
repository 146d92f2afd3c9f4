/*
 * Each time its animator state is entered, fires one trigger picked at random from triggers.
 */
using UnityEngine;
using HeavyDutyInspector;

public class AnimatorRandomTrigger : StateMachineBehaviour
{
    [ReorderableArray]
    public string[] triggers;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
		base.OnStateEnter (animator, stateInfo, layerIndex);
		if (this.triggers.Length > 0) {
			// The integer Random.Range excludes its max, so the index stays within 0 to Length-1.
			animator.SetTrigger(triggers[UnityEngine.Random.Range(0,triggers.Length)]);
		}
	}
}
