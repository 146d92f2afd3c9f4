/*
 * Adds carEngine to SkillSpeedUp's engine list when the onEnter trigger fires and removes it when
 * onExit fires, so the engine is in that list only between those two events.
 */
using UnityEngine;
using UnityEngine.UI;
using Project.Template;

public class DeathCarActor : MonoBehaviour
{
    public PlayerEngine carEngine;
    public AnimationTrigger onEnter;
    public AnimationTrigger onExit;

    void Start()
    {
        onEnter.todo.AddListener(Enter);
        onExit.todo.AddListener(Exit);
    }

    void Enter()
    {
        SkillSpeedUp.Instance.engines.Add(carEngine);
    }

    void Exit()
    {
        SkillSpeedUp.Instance.engines.Remove(carEngine);
    }
}
