/*
 * Makes the slow-motion skill available and notifies listeners through Skill.onSkillUpdated.
 */
using UnityEngine;

public class SlowmotionActivator : MonoBehaviour
{
	public void Setup()
	{
		SkillSlowmotion.SetAvailable(true);
		Skill.onSkillUpdated.Invoke();
	}
}
