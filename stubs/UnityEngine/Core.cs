// Stand-in for the game engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): only the members that the project calls, and the lifecycle that the engine runs.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public abstract class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Copies original's GameObject tree with its components. The copy is put in the scene, where
        /// its behaviours wake, and references inside the tree point into the copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = GameObject.Copy(source, copies);
            foreach (KeyValuePair<Object, Object> pair in copies)
            {
                if (pair.Key is Component component)
                    CopyFields(component, (Component)pair.Value, copies);
            }
            Engine.Live(Engine.Behaviours(copy), () => Engine.roots.Add(copy));
            return (T)copies[original];
        }

        // Serialized state is copied as the engine does: every field but the [NonSerialized] ones.
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> copies)
        {
            for (Type type = from.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(NonSerializedAttribute), false))
                        continue;
                    object value = field.GetValue(from);
                    if (value is Object reference && copies.TryGetValue(reference, out Object copied))
                        value = copied;
                    field.SetValue(to, value);
                }
            }
        }

        /// <summary>The first active object of type T in the scene, or null.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject root in Engine.roots)
            {
                T[] found = root.transform.GetComponentsInChildren<T>();
                if (found.Length > 0)
                    return found[0];
            }
            return null;
        }
    }

    public class GameObject : Object
    {
        [NonSerialized]
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            AddComponent(typeof(RectTransform));
            if (inScene)
                Engine.roots.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool inScene
        {
            get
            {
                Transform root = transform;
                while (root.parent != null)
                    root = root.parent;
                return Engine.roots.Contains(root.gameObject);
            }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public void SetActive(bool value)
        {
            if (value != activeSelf)
                Engine.Live(Engine.Behaviours(this), () => activeSelf = value);
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                    return found;
            }
            return default(T);
        }

        internal Component GetComponent(Type type)
        {
            return components.Find(type.IsInstanceOfType);
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)AddComponent(typeof(T));
            if (component is MonoBehaviour behaviour)
                Engine.Live(new[] { behaviour }, () => { });
            return component;
        }

        internal Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        internal static GameObject Copy(GameObject source, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(source.name, false) { activeSelf = source.activeSelf };
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component component in source.components)
            {
                if (!(component is Transform))
                    copies[component] = copy.AddComponent(component.GetType());
            }
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, copies).transform.Attach(copy.transform);
            return copy;
        }

        /// <summary>The first active object in the scene with this name, at any depth.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject root in Engine.roots)
            {
                foreach (Transform found in root.transform.GetComponentsInChildren<Transform>())
                {
                    if (found.name == name)
                        return found.gameObject;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        [field: NonSerialized]
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>The first T on this object or on one above it.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        /// <summary>The T on this object and below it in tree order; inactive objects only when asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(transform, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(Transform t, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy)
                return;
            foreach (Component component in t.gameObject.components)
            {
                if (component is T item)
                    found.Add(item);
            }
            foreach (Transform child in t.children)
                Collect(child, includeInactive, found);
        }
    }

    public class Behaviour : Component
    {
        private bool on = true;

        public bool enabled
        {
            get { return on; }
            set
            {
                MonoBehaviour[] behaviour = this is MonoBehaviour b ? new[] { b } : new MonoBehaviour[0];
                Engine.Live(behaviour, () => on = value);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return on && gameObject.activeInHierarchy; }
        }
    }

    /// <summary>
    /// A script. The engine finds its Awake, OnEnable, Start, Update, OnDisable and OnDestroy by
    /// reflection, public or not: Awake once when its object is first active in the scene, OnEnable and
    /// OnDisable on every change of active or enabled, Start once before its first Update, Update each
    /// frame, OnDestroy when its scene is left if it woke.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        [NonSerialized]
        private bool awoken;
        [NonSerialized]
        internal bool started;

        internal bool isLive
        {
            get { return isActiveAndEnabled && gameObject.inScene; }
        }

        internal void Refresh(bool wasLive)
        {
            if (!awoken && gameObject.activeInHierarchy && gameObject.inScene)
            {
                awoken = true;
                Send("Awake");
            }
            if (isLive != wasLive)
                Send(wasLive ? "OnDisable" : "OnEnable");
        }

        /// <summary>Sends OnDestroy to a behaviour that has woken.</summary>
        internal void Destroy()
        {
            if (awoken)
                Send("OnDestroy");
        }

        internal void Send(string message)
        {
            if (!messages.TryGetValue((GetType(), message), out MethodInfo method))
            {
                for (Type type = GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(GetType(), message)] = method;
            }
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
