// Stand-in for Unity's UnityEngine.Component and UnityEngine.Behaviour: a part of a GameObject (forwards to it), and
// one that can be enabled (enabling a script on an active object sends OnEnable, disabling it OnDisable).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Component forwards tag, lookup and message calls to its GameObject; Behaviour's enabled
    /// setter wakes or disables a MonoBehaviour only when the value changes, and Kill removes a
    /// component at once, sending OnDestroy only if it had awoken.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
        public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            gameObject.SendMessage(methodName, value, options);

        // Destroys this component now: OnDisable, OnDestroy, then it leaves its GameObject.
        internal void Kill()
        {
            dying = true;
            if (this is MonoBehaviour b)
            {
                b.Disable();
                if (b.awoken) b.Call("OnDestroy");
            }
            gameObject.components.Remove(this);
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (!(this is MonoBehaviour b)) return;
                if (value) b.Wake(); else b.Disable();
            }
        }

        public bool isActiveAndEnabled => isEnabled && gameObject.activeInHierarchy;
    }
}
