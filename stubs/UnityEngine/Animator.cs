// Stand-ins for Unity's UnityEngine.Animator, AnimatorStateInfo and StateMachineBehaviour. Nothing is
// animated: the Animator keeps the parameters set on it (a trigger is a bool that stays set until reset).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetTrigger(string name) { bools[name] = true; }
        public void ResetTrigger(string name) { bools[name] = false; }
        public void SetFloat(string name, float value) { floats[name] = value; }

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0f;
    }

    public struct AnimatorStateInfo { }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
