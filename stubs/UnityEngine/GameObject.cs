// Stand-in for Unity's UnityEngine.GameObject: holds a Transform and components, is active or not (activation
// cascades Awake/OnEnable/OnDisable through the hierarchy), finds components and sends messages by name.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal SceneData sceneData = SceneManager.active;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Host.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        /// <summary>
        /// Any string is accepted as a tag in this stub, whereas Unity throws when the tag is not
        /// defined in the Tag Manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any integer is kept, while Unity rejects layers outside 0 to 31 with an error.
        /// </summary>
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && ((object)transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            ActiveChanged(was);
        }

        internal void ActiveChanged(bool was)
        {
            if (was == activeInHierarchy) return;
            if (was) Deactivate(); else Activate();
        }

        // This object has become active in the hierarchy: Awake (first time) and OnEnable, then its active children.
        internal void Activate()
        {
            foreach (var c in components.ToArray()) (c as MonoBehaviour)?.Wake();
            foreach (var child in transform.children.ToArray()) if (child.gameObject.activeSelf) child.gameObject.Activate();
        }

        internal void Deactivate()
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour b) { b.Disable(); b.StopAllCoroutines(); }
            foreach (var child in transform.children.ToArray()) if (child.gameObject.activeSelf) child.gameObject.Deactivate();
        }

        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>
        /// An undefined tag just gives null here, unlike Unity, which throws for a tag not in the
        /// Tag Manager. Among matches, the first in creation order wins.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Host.objects.FirstOrDefault(o => !o.destroyed && o.activeInHierarchy && o.tag == tag);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            found.AddRange(components.OfType<T>());
            foreach (var child in transform.children) child.gameObject.Collect(found, includeInactive);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform)) return UseRectTransform();
            if (type == typeof(Transform)) { Debug.LogError("Can't add component 'Transform' to " + name + " because such a component is already added to the game object!"); return null; }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = Attach((Component)New(type));
            (c as MonoBehaviour)?.Wake();
            return c;
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b) Host.behaviours.Add(b);
            return c;
        }

        // Swaps the Transform for a RectTransform keeping its place, pose and children.
        internal RectTransform UseRectTransform()
        {
            var old = transform;
            if (old is RectTransform rect) return rect;
            rect = new RectTransform { gameObject = this, parentTransform = old.parentTransform };
            rect.localPosition = old.localPosition;
            rect.localRotation = old.localRotation;
            rect.localScale = old.localScale;
            rect.children.AddRange(old.children);
            foreach (var child in rect.children) child.parentTransform = rect;
            if ((object)old.parentTransform != null) old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = rect;
            components[0] = rect;
            old.dying = old.destroyed = true;
            return rect;
        }

        internal void SetScene(SceneData scene)
        {
            sceneData = scene;
            foreach (var child in transform.children) child.gameObject.SetScene(scene);
        }

        // Destroys this object and its children now: OnDisable, OnDestroy, then they equal null.
        internal void Kill()
        {
            var all = new List<GameObject>();
            Subtree(all);
            foreach (var go in all) { go.dying = true; foreach (var c in go.components) c.dying = true; }
            if (activeInHierarchy) Deactivate();
            foreach (var go in all)
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour b && b.awoken) b.Call("OnDestroy");
            var parent = transform.parentTransform;
            if ((object)parent != null) parent.children.Remove(transform);
            transform.parentTransform = null;
            foreach (var go in all) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
        }

        void Subtree(List<GameObject> all)
        {
            all.Add(this);
            foreach (var child in transform.children) child.gameObject.Subtree(all);
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (var c in components.ToArray())
                    if (c is MonoBehaviour b && b.Call(methodName, value) != MonoBehaviour.Missing) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
