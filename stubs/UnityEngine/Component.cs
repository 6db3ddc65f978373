// Part of the stand-in for the Unity engine: Component, Behaviour, MonoBehaviour and the life-cycle calls by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>A part of a GameObject.</summary>
    public class Component : Object
    {
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        [NonSerialized] internal GameObject m_gameObject;
        /// <summary>m_awake: Awake was called; m_live: enabled and running (OnEnable called); m_startCalled: Start was called.</summary>
        [NonSerialized] internal bool m_awake, m_live, m_startCalled;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }
        public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

        public T GetComponent<T>() where T : class { return m_gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() where T : class { return m_gameObject.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>() where T : class { return m_gameObject.GetComponentsInChildren<T>(); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            m_gameObject.SendMessage(methodName, value, options);
        }

        public void SendMessage(string methodName, SendMessageOptions options) { m_gameObject.SendMessage(methodName, null, options); }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

        internal virtual bool Enabled { get { return true; } }

        /// <summary>The engine's own work for the frame (animation, audio, particles), on live components.</summary>
        internal virtual void EngineFrame() { }

        /// <summary>Awake once the object runs in the scene; OnEnable / OnDisable when being live changes.</summary>
        internal void Refresh(bool dying)
        {
            bool on = !dying && !m_destroyed && m_gameObject.Running;
            if (on && !m_awake)
            {
                m_awake = true;
                Call("Awake");
                on = !m_destroyed && m_gameObject.Running;
            }
            on = on && Enabled;
            if (on != m_live)
            {
                m_live = on;
                Call(on ? "OnEnable" : "OnDisable");
            }
        }

        /// <summary>OnDisable, coroutines stopped, OnDestroy; then the component is gone.</summary>
        internal void Kill()
        {
            Refresh(true);
            Coroutine.StopAll(this);
            if (m_awake) Call("OnDestroy");
            m_destroyed = true;
            s_objects.Remove(this);
        }

        /// <summary>The method of that name (any access, declared in the game's class or its bases, at most one parameter).</summary>
        internal static MethodInfo Method(Type type, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            MethodInfo m;
            if (!s_methods.TryGetValue(key, out m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    foreach (MethodInfo i in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (i.Name == name && i.GetParameters().Length <= 1)
                        {
                            m = i;
                            break;
                        }
                    }
                }
                s_methods[key] = m;
            }
            return m;
        }

        /// <summary>Calls the named method if the component has it; an exception is logged as an error, as Unity does.</summary>
        internal object Call(string name, object arg = null)
        {
            MethodInfo m = Method(GetType(), name);
            if (m == null) return null;
            try
            {
                return m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { arg });
            }
            catch (Exception e)
            {
                Debug.LogError((e.InnerException ?? e).ToString());
                return null;
            }
        }
    }

    /// <summary>A component that can be enabled and disabled.</summary>
    public class Behaviour : Component
    {
        bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                m_enabled = value;
                Refresh(false);
            }
        }

        internal override bool Enabled { get { return m_enabled; } }
    }

    /// <summary>Base of the game's scripts: life-cycle methods are called by name, coroutines run on it.</summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine to its first yield now, then on by the frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine); }
    }
}
