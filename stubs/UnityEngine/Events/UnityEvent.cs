// Stand-in for Unity's UnityEngine.Events (UnityAction delegates, UnityEventBase, UnityEvent, UnityEvent<T0>).
// Listeners added at run time are kept in order; Invoke calls those present when it starts, in order, skipping
// those whose target object was destroyed.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();

        public void RemoveAllListeners() { listeners.Clear(); }

        // As in Unity, a call whose target is a destroyed engine object is skipped.
        internal static bool Alive(Delegate call) => !(call.Target is Object target) || target;
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.RemoveAll(l => l.Equals(call)); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) if (Alive(call)) call();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.RemoveAll(l => l.Equals(call)); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray()) if (Alive(call)) call(arg0);
        }
    }
}
