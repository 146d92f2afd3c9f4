/*
 * Each time its animator state is entered, sets the float parameter named param to a random value
 * between min and max.
 */
using UnityEngine;

public class AnimatorRandomParamSetter : StateMachineBehaviour
{
    public string param;
    public float min;
    public float max;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {	
		base.OnStateEnter (animator, stateInfo, layerIndex);
        animator.SetFloat(param, UnityEngine.Random.Range(min, max));

	}
}
