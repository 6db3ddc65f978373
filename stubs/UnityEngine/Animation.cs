// Part of the stand-in for the Unity engine: Animation, AnimationState, AnimationClip, AnimationEvent and WrapMode. No curves
// are kept: states only keep time (advanced each frame while playing) and clips' events are sent when their time passes.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Plays clips on its object; enumerates its states.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> m_states = new List<AnimationState>();
        AnimationClip m_clip;
        [System.NonSerialized] bool m_started;

        /// <summary>Plays the default clip when the object starts.</summary>
        public bool playAutomatically = true;

        /// <summary>The default clip (it gets a state when set).</summary>
        public AnimationClip clip
        {
            get { return m_clip; }
            set { m_clip = value; if (value != null && this[value.name] == null) AddClip(value, value.name); }
        }

        public AnimationState this[string name] { get { return m_states.Find(s => s.name == name); } }

        public void AddClip(AnimationClip clip, string newName) { m_states.Add(new AnimationState(clip, newName)); }

        /// <summary>Plays the default clip, stopping the others; a clip already playing goes on from where it is.</summary>
        public bool Play() { return m_clip != null && Play(m_clip.name); }

        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null) return false;
            foreach (AnimationState s in m_states)
            {
                if (s != state) Stop(s);
            }
            state.enabled = true;
            return true;
        }

        /// <summary>Stops and rewinds every state.</summary>
        public void Stop() { m_states.ForEach(Stop); }

        /// <summary>Sets every state's time to 0.</summary>
        public void Rewind() { foreach (AnimationState s in m_states) s.time = 0; }

        /// <summary>Would pose the object at the states' times: no curves are kept here.</summary>
        public void Sample() { }

        void Stop(AnimationState s) { s.enabled = false; s.time = 0; }

        public IEnumerator GetEnumerator() { return m_states.GetEnumerator(); }

        /// <summary>Advances the playing states and sends the events they pass; a state that is not looping stops at its end.</summary>
        internal override void EngineFrame()
        {
            if (!m_started)
            {
                m_started = true;
                if (playAutomatically) Play();
            }
            foreach (AnimationState s in m_states.ToArray())
            {
                if (!s.enabled || s.length <= 0) continue;
                float from = s.time, to = from + Time.deltaTime;
                bool loops = s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong;
                bool ends = !loops && s.wrapMode != WrapMode.ClampForever && to >= s.length;
                s.time = ends ? 0 : to;
                if (ends) s.enabled = false;
                foreach (AnimationEvent e in s.clip.m_events)
                {
                    float from1 = loops ? Mathf.Repeat(from, s.length) : from, to1 = from1 + (to - from);
                    if ((e.time >= from1 && e.time < to1) || (ends && e.time == s.length) || (loops && e.time + s.length < to1)) Fire(e);
                }
            }
        }

        /// <summary>Calls the event's function on the object's scripts, with the event or its parameter as the function takes.</summary>
        void Fire(AnimationEvent e)
        {
            foreach (MonoBehaviour mb in gameObject.GetComponents<MonoBehaviour>())
            {
                MethodInfo m = Method(mb.GetType(), e.functionName);
                if (m == null) continue;
                System.Type p = m.GetParameters().Length == 0 ? null : m.GetParameters()[0].ParameterType;
                object result = mb.Call(e.functionName, p == typeof(AnimationEvent) ? e : p == typeof(string) ? e.stringParameter : e.objectReferenceParameter);
                if (result is IEnumerator) mb.StartCoroutine((IEnumerator)result);
            }
        }
    }

    /// <summary>The play state of one clip in an Animation (a cloned Animation gets copies).</summary>
    [System.Serializable]
    public class AnimationState
    {
        public AnimationState(AnimationClip clip, string name)
        {
            this.clip = clip;
            this.name = name;
            wrapMode = clip.wrapMode;
        }

        public AnimationClip clip { get; private set; }
        public string name { get; private set; }
        /// <summary>Playing (time advances) while enabled.</summary>
        public bool enabled;
        public float time;
        public WrapMode wrapMode;
        public float length { get { return clip.length; } }
        public float normalizedTime { set { time = value * length; } }
    }

    /// <summary>An animation clip: its length, wrap mode and events.</summary>
    public class AnimationClip : Object
    {
        internal readonly List<AnimationEvent> m_events = new List<AnimationEvent>();

        /// <summary>Stand-in only: a clip of this name and length in seconds.</summary>
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }

        public float length { get; private set; }
        public WrapMode wrapMode;

        public void AddEvent(AnimationEvent evt) { m_events.Add(evt); }
    }

    /// <summary>A call to a function of the animated object's scripts at a time of the clip.</summary>
    public class AnimationEvent
    {
        public float time;
        public string functionName, stringParameter;
        public Object objectReferenceParameter;
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
}
