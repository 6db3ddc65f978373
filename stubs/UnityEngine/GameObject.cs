// Part of the stand-in for the Unity engine: GameObject (components, activity, messages) and SendMessageOptions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    /// <summary>An object in the scene: a Transform and other components.</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        /// <summary>m_prefab: a prefab root, outside the scene (no life-cycle calls, not found).</summary>
        internal bool m_active = true, m_prefab;
        public int layer;

        /// <summary>A new active object with a Transform and the given components.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            AddComponent(typeof(Transform));
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        public Transform transform { get { return (Transform)m_components[0]; } }

        /// <summary>The object's own active state (as in Unity 3, children keep theirs). Deactivating stops its coroutines.</summary>
        public bool active
        {
            get { return m_active; }
            set
            {
                m_active = value;
                if (!value) m_components.ForEach(Coroutine.StopAll);
                Refresh(false);
            }
        }

        /// <summary>Active, not destroyed, and in the scene (not part of a prefab).</summary>
        internal bool Running
        {
            get
            {
                Transform t = transform;
                while (t.m_parent != null) t = t.m_parent;
                return m_active && !m_destroyed && !t.gameObject.m_prefab;
            }
        }

        /// <summary>Brings the components' life cycle up to date (Awake, OnEnable, OnDisable); with tree, the children's too.</summary>
        internal void Refresh(bool tree)
        {
            foreach (Component c in m_components.ToArray())
            {
                c.Refresh(false);
            }
            if (tree)
            {
                foreach (Transform child in transform) child.gameObject.Refresh(true);
            }
        }

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (Transform child in transform)
            {
                child.gameObject.SetActiveRecursively(state);
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>Adds a component (and those it requires); it wakes at once if the object is active.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in r.m_types)
                {
                    if (GetComponent(t) == null) AddComponent(t);
                }
            }
            Component c = (Component)Activator.CreateInstance(type);
            FillSerialized(c);
            c.m_gameObject = this;
            m_components.Add(c);
            c.Refresh(false);
            return c;
        }

        /// <summary>As Unity's serializer does: serialized strings, arrays and serializable classes left null get empty values.</summary>
        static void FillSerialized(object target)
        {
            for (Type t = target.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (System.Reflection.FieldInfo f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    if (f.GetValue(target) != null || f.IsInitOnly || !f.IsPublic && !f.IsDefined(typeof(SerializeField), false) || typeof(Object).IsAssignableFrom(ft)) continue;
                    if (ft == typeof(string)) f.SetValue(target, "");
                    else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsClass && !ft.IsAbstract && (ft.Assembly == typeof(Object).Assembly || ft.IsDefined(typeof(SerializableAttribute), false)) && ft.GetConstructor(Type.EmptyTypes) != null)
                        f.SetValue(target, Activator.CreateInstance(ft));
                }
            }
        }

        public Component GetComponent(Type type) { return m_components.Find(type.IsInstanceOfType); }
        public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
        public Component[] GetComponents(Type type) { return Collect(type, false, new List<Component>()).ToArray(); }
        public T[] GetComponents<T>() where T : class { return Collect(typeof(T), false, new List<Component>()).ConvertAll(c => c as T).ToArray(); }

        /// <summary>The first component of the type on this object or its children, depth first; active objects only.</summary>
        public T GetComponentInChildren<T>() where T : class
        {
            List<Component> l = Collect(typeof(T), true, new List<Component>());
            return l.Count > 0 ? l[0] as T : null;
        }

        public T[] GetComponentsInChildren<T>() where T : class { return Collect(typeof(T), true, new List<Component>()).ConvertAll(c => c as T).ToArray(); }

        List<Component> Collect(Type type, bool children, List<Component> list)
        {
            if (children && !m_active) return list;
            list.AddRange(m_components.FindAll(type.IsInstanceOfType));
            if (children)
            {
                foreach (Transform child in transform) child.gameObject.Collect(type, true, list);
            }
            return list;
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }

        /// <summary>Calls the named method (of any access, with the value if it takes one) on every component that has it.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            // Inactive and prefab objects get the call too, unlike Unity, which sends no messages
            // to inactive objects.
            foreach (Component c in m_components.ToArray())
            {
                if (Component.Method(c.GetType(), methodName) != null)
                {
                    received = true;
                    c.Call(methodName, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }
}
