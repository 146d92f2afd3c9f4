// Stand-in for Unity's UnityEngine.Object: the base of everything the engine owns. Compares to null as Unity does
// (a destroyed object equals null and is false), destroys at the end of the frame or at once, keeps objects across
// scene loads, clones hierarchies (Instantiate) and finds live objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        string objectName = string.Empty;
        internal bool destroyed, dying;

        public string name
        {
            get => this is Component c ? c.gameObject.name : objectName;
            set { if (this is Component c) c.gameObject.name = value; else objectName = value; }
        }

        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public static implicit operator bool(Object o) => o != null;

        public static bool operator ==(Object a, Object b)
        {
            if ((object)a == null) return (object)b == null || b.destroyed;
            if ((object)b == null) return a.destroyed;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj)
        {
            if ((object)obj != null && !Host.pendingDestroy.Contains(obj)) Host.pendingDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj) => DestroyNow(obj);

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.dying) return;
            if (obj is GameObject go) go.Kill();
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component c) c.Kill();
            else obj.dying = obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if ((object)go == null) return;
            if ((object)go.transform.parent != null)
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
            else
                go.SetScene(SceneManager.kept);
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in Host.objects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                found.AddRange(go.components.Where(c => !c.destroyed && type.IsInstanceOfType(c)));
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Any other Object is copied with MemberwiseClone, so every field is copied shallowly
            // and the name stays the same; Unity clones the object's serialized data and appends
            // "(Clone)" to the name.
            if (!(original is GameObject) && !(original is Component)) return (T)original.MemberwiseClone();
            var from = Source(original).transform;
            return Instantiate(original, from.position, from.rotation);
        }

        // Copies the whole hierarchy from the GameObject (of the component), then wakes the copy if it is active.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(Source(original), null, map);
            root.name += "(Clone)";
            root.transform.position = position;
            root.transform.rotation = rotation;
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Transform || !(pair.Key is Component)) continue;
                if (pair.Key is Behaviour b) ((Behaviour)pair.Value).isEnabled = b.isEnabled;
                CopyFields(pair.Key, pair.Value, map, 0);
            }
            if (root.activeInHierarchy) root.Activate();
            return (T)map[original];
        }

        static GameObject Source(Object original) => original as GameObject ?? ((Component)original).gameObject;

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer, isStatic = source.isStatic };
            go.activeSelf = source.activeSelf;
            if (source.transform is RectTransform rect) go.UseRectTransform().sizeDelta = rect.sizeDelta;
            Transform from = source.transform, to = go.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            if ((object)parent != null) { to.parentTransform = parent; parent.children.Add(to); go.SetScene(parent.gameObject.sceneData); }
            map[source] = go;
            map[from] = to;
            foreach (var c in source.components)
                if (!(c is Transform) && !c.destroyed) map[c] = go.Attach((Component)New(c.GetType()));
            foreach (var child in from.children.ToArray()) CloneTree(child.gameObject, to, map);
            return go;
        }

        // Field values as Unity's serializer carries them: engine types whole, script types their serialized
        // fields; references into the cloned hierarchy point at the copies.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            for (var t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                    if (t.Assembly == typeof(Object).Assembly || IsSerialized(f))
                        f.SetValue(to, Copy(f.GetValue(from), map, depth));
        }

        static object Copy(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
            if (value is Delegate d)
                return d.Target is Object target && map.TryGetValue(target, out var newTarget) ? Delegate.CreateDelegate(d.GetType(), newTarget, d.Method) : d;
            var t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || depth > 10) return value;
            if (value is Array a && a.Rank == 1)
            {
                var array = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) array.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                return array;
            }
            if (value is IList list && t.IsGenericType)
            {
                var newList = (IList)Activator.CreateInstance(t);
                foreach (var item in list) newList.Add(Copy(item, map, depth + 1));
                return newList;
            }
            if (value is IDictionary dict)
            {
                var newDict = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dict) newDict[Copy(e.Key, map, depth + 1)] = Copy(e.Value, map, depth + 1);
                return newDict;
            }
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return value;
            var result = New(t);
            CopyFields(value, result, map, depth + 1);
            return result;
        }

        // A new instance through its parameterless constructor, or an empty one when it has none.
        internal static object New(Type t) =>
            t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        // Unity's rule for a serialized field: public or [SerializeField], not static/readonly/[NonSerialized],
        // of a type the serializer handles.
        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
            && IsSerializedType(f.FieldType);

        static bool IsSerializedType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializedType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializedType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t.Assembly == typeof(Object).Assembly || (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && !t.IsAbstract && t.Namespace?.StartsWith("System") != true);
        }
    }
}
