/*
 * Unlocks the speed-up skill, then raises Skill.onSkillUpdated so listeners refresh.
 */
using UnityEngine;

public class SpeedUpActivator : MonoBehaviour
{
	public void Setup()
	{
		SkillSpeedUp.SetAvailable(true);
		Skill.onSkillUpdated.Invoke();
	}
}
