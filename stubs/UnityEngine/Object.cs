// Stand-in for the Unity engine (not rebuilt here): objects, components, the scene hierarchy and the
// message calls (Awake, OnEnable, Start, Update ...) that the engine makes by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Play")]

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideAndDontSave = 61 }

    public class Object
    {
        internal bool destroyed;
        private string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }
        /// <summary>
        /// Only stored: nothing here reads it, while Unity uses it to hide objects and keep them
        /// from saving.
        /// </summary>
        public HideFlags hideFlags { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject clone = Scene.Clone(source, null);
            clone.name = source.name + "(Clone)";
            Scene.roots.Add(clone);
            if (clone.activeSelf) Scene.Activated(clone);
            return original is GameObject ? (T)(Object)clone : (T)(Object)clone.GetComponent(original.GetType());
        }

        /// <summary>Takes effect at the end of the frame, as in Unity.</summary>
        public static void Destroy(Object obj) { if (obj) Scene.destroyQueue.Add(obj); }

        /// <summary>
        /// Does nothing, as no scene is ever unloaded here; in Unity it keeps the object alive
        /// across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { var all = new List<T>(); Scene.Collect(go, all); return all.ToArray(); }
    }

    public class Behaviour : Component
    {
        internal bool awoken, enabledCalled, started;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Scene.FindMethod(GetType(), methodName);
            // With no method of that name m is null and this throws, where Unity logs an error and
            // starts nothing.
            return StartCoroutine((IEnumerator)m.Invoke(this, null), methodName);
        }

        private Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(routine, methodName);
            coroutines.Add(c);
            c.Step();
            if (c.done) coroutines.Remove(c);
            return c;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in coroutines) if (c.methodName == methodName) c.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            routine.done = true;
            coroutines.Remove(routine);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines) c.done = true;
            coroutines.Clear();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        private bool active = true;

        public GameObject(string name) : this(name, false) { Scene.roots.Add(this); }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            // Every GameObject gets a RectTransform here, where Unity gives a plain Transform
            // outside UI; the trigger check and the prefab reader cast to it.
            components.Add(new RectTransform { go = this });
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is taken; Unity throws when a tag not defined in the project is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return active; } internal set { active = value; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parentTransform == null ? !isAsset : transform.parentTransform.go.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            Scene.ActivationChanged(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is Behaviour b && activeInHierarchy) Scene.Wake(b);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        /// <summary>Finds an active object by name anywhere in the scene.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject root in Scene.roots.ToArray())
            {
                GameObject found = Scene.FindActive(root, name);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>
        /// With no receiver nothing happens, where Unity's default options log an error that the
        /// message has no receiver.
        /// </summary>
        public void SendMessage(string methodName) { Scene.Send(this, methodName, null); }
        public void SendMessage(string methodName, object value) { Scene.Send(this, methodName, new[] { value }); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        /// <summary>
        /// Only adds local positions up the parents; Unity also applies each parent's rotation and
        /// scale, and localScale is never used here.
        /// </summary>
        public Vector3 position { get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; } }
        public Transform parent { get { return parentTransform; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        /// <summary>Finds a child by name or "a/b" path, inactive ones included.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        /// <summary>Keeps the world position, as Unity's default does.</summary>
        public void SetParent(Transform newParent)
        {
            bool was = go.activeInHierarchy;
            Vector3 world = position;
            Scene.Detach(this);
            parentTransform = newParent;
            if (newParent == null) Scene.roots.Add(go); else newParent.children.Add(this);
            localPosition = world - (newParent == null ? Vector3.zero : newParent.position);
            Scene.ActivationChanged(go, was);
        }

        public void SetAsLastSibling()
        {
            // A root object stays where it is; Unity would move it to the end of the scene's root
            // order.
            if (parentTransform == null) return;
            parentTransform.children.Remove(this);
            parentTransform.children.Add(this);
        }

        public void Translate(Vector3 translation) { localPosition = localPosition + translation; }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }

    /// <summary>The scene: root objects, activation, messages by name and the end-of-frame destroys.</summary>
    internal static class Scene
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (candidate.Name == name) { m = candidate; break; }
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a message method if the behaviour has it; a throw is logged, as Unity does.</summary>
        internal static void Call(Behaviour b, string name, object[] args = null)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m == null) return;
            try
            {
                m.Invoke(b, m.GetParameters().Length == 0 ? null : args ?? new object[m.GetParameters().Length]);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (Exception e) when (e is TargetParameterCountException || e is ArgumentException) { Debug.LogError(name + ": " + e.Message); }
        }

        internal static void Send(GameObject go, string name, object[] args)
        {
            foreach (Component c in go.components.ToArray()) if (c is Behaviour b) Call(b, name, args);
        }

        internal static void Wake(Behaviour b)
        {
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (!b.enabledCalled && b.go.activeInHierarchy) { b.enabledCalled = true; Call(b, "OnEnable"); }
        }

        internal static void Activated(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) if (c is Behaviour b && go.activeInHierarchy) Wake(b);
            foreach (Transform child in go.transform.children.ToArray()) if (child.go.activeSelf) Activated(child.go);
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b && b.enabledCalled) { b.enabledCalled = false; Call(b, "OnDisable"); }
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            }
            foreach (Transform child in go.transform.children.ToArray()) if (child.go.activeSelf) Deactivated(child.go);
        }

        internal static void ActivationChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (now && !was) Activated(go);
            else if (!now && was) Deactivated(go);
        }

        internal static void Detach(Transform t)
        {
            if (t.parentTransform != null) t.parentTransform.children.Remove(t);
            else roots.Remove(t.go);
        }

        internal static GameObject FindActive(GameObject go, string name)
        {
            if (!go.activeInHierarchy) return null;
            if (go.name == name) return go;
            foreach (Transform child in go.transform.children)
            {
                GameObject found = FindActive(child.go, name);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>The object itself and its active children, depth first.</summary>
        internal static void Collect<T>(GameObject go, List<T> all)
        {
            foreach (Component c in go.components) if (c is T t) all.Add(t);
            foreach (Transform child in go.transform.children) if (child.go.activeSelf) Collect(child.go, all);
        }

        /// <summary>Every behaviour on an object that is active in the hierarchy.</summary>
        internal static List<Behaviour> ActiveBehaviours()
        {
            var all = new List<Behaviour>();
            foreach (GameObject root in roots.ToArray()) if (root.activeSelf) Collect(root, all);
            return all;
        }

        internal static GameObject Clone(GameObject source, Transform parent)
        {
            var go = new GameObject(source.name, false) { tag = source.tag, activeSelf = source.activeSelf };
            CopyFields(source.transform, go.transform);
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = go;
                CopyFields(c, copy);
                go.components.Add(copy);
            }
            go.transform.parentTransform = parent;
            if (parent != null) parent.children.Add(go.transform);
            foreach (Transform child in source.transform.children) Clone(child.go, go.transform);
            return go;
        }

        /// <summary>Copies the values a prefab holds: plain values and assets, never references to live objects or events.</summary>
        private static void CopyFields(Component from, Component to)
        {
            // Unity also copies serialized references, lists and arrays, pointing references
            // inside the prefab at their clones; here those fields keep the new component's
            // defaults.
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.FieldType.IsValueType || f.FieldType == typeof(string) || f.FieldType == typeof(Sprite) || f.FieldType == typeof(AudioClip))
                        f.SetValue(to, f.GetValue(from));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is Component c)
            {
                if (c is Behaviour b && b.enabledCalled) { b.enabledCalled = false; Call(b, "OnDisable"); }
                if (c is Behaviour ob && ob.awoken) Call(ob, "OnDestroy");
                c.go.components.Remove(c);
                c.destroyed = true;
                return;
            }
            var go = (GameObject)obj;
            if (go.activeInHierarchy) Deactivated(go);
            Detach(go.transform);
            MarkDestroyed(go);
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b && b.awoken) Call(b, "OnDestroy");
                c.destroyed = true;
            }
            go.destroyed = true;
            foreach (Transform child in go.transform.children.ToArray()) MarkDestroyed(child.go);
        }
    }
}
