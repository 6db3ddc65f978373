// Part of the stand-in for the Unity engine: coroutines (Coroutine, WaitForSeconds) and their scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Waits that much game time.</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    /// <summary>A running coroutine; yielding it waits until it has finished.</summary>
    public sealed class Coroutine
    {
        internal static readonly List<Coroutine> s_running = new List<Coroutine>();

        readonly MonoBehaviour m_owner;
        readonly IEnumerator m_routine;
        object m_wait;      // What it yielded last
        int m_frame;        // The frame it yielded in
        float m_until;      // When a WaitForSeconds ends
        bool m_done;

        Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_routine = routine;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.Running)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine);
            s_running.Add(c);
            c.Step();
            return c;
        }

        internal static void StopAll(Component owner) { s_running.RemoveAll(c => ReferenceEquals(c.m_owner, owner)); }

        /// <summary>Runs to the next yield; when finished, resumes at once the coroutines that wait for it.</summary>
        void Step()
        {
            bool more;
            try
            {
                more = m_routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                s_running.Remove(this);
                return;
            }
            if (!s_running.Contains(this)) return;
            if (more)
            {
                m_wait = m_routine.Current;
                m_frame = Time.frameCount;
                if (m_wait is WaitForSeconds) m_until = Time.time + ((WaitForSeconds)m_wait).m_seconds;
                return;
            }
            m_done = true;
            s_running.Remove(this);
            foreach (Coroutine c in s_running.ToArray())
            {
                if (c.m_wait == this && s_running.Contains(c)) c.Step();
            }
        }

        /// <summary>Whether the wait is over; null, a number or a WWW (a file read at once) waits for the next frame.</summary>
        bool Ready
        {
            get
            {
                if (m_wait is WaitForSeconds) return Time.time + 1e-4f >= m_until;
                if (m_wait is Coroutine) return ((Coroutine)m_wait).m_done && Time.frameCount > m_frame;
                return Time.frameCount > m_frame;
            }
        }

        /// <summary>The frame's coroutine pass: those whose object is gone or inactive stop, the ready ones go on.</summary>
        internal static void ResumeAll()
        {
            foreach (Coroutine c in s_running.ToArray())
            {
                if (!s_running.Contains(c)) continue;
                if (!c.m_owner || !c.m_owner.gameObject.Running) s_running.Remove(c);
                else if (c.Ready) c.Step();
            }
        }
    }
}
