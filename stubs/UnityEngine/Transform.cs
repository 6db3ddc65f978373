// Part of the stand-in for the Unity engine: Transform (hierarchy, local and world placement).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Position, rotation and scale relative to the parent; enumerates its children.</summary>
    public sealed class Transform : Component, IEnumerable
    {
        internal Vector3 m_localPosition, m_localScale = Vector3.one;
        internal Quaternion m_localRotation = Quaternion.identity;
        [NonSerialized] internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        /// <summary>Setting it keeps the world position, rotation and scale.</summary>
        public Transform parent
        {
            get { return m_parent; }
            set
            {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                if (m_parent != null) m_parent.m_children.Remove(this);
                m_parent = value;
                if (value != null) value.m_children.Add(this);
                Vector3 ps = value != null ? value.lossyScale : Vector3.one;
                m_localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
                rotation = r;
                position = p;
            }
        }

        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
        public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
        /// <summary>
        /// Set-only in this stub; Unity's localEulerAngles can also be read.
        /// </summary>
        public Vector3 localEulerAngles { set { m_localRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return m_parent != null ? m_parent.TransformPoint(m_localPosition) : m_localPosition; }
            set { m_localPosition = m_parent != null ? m_parent.InverseTransformPoint(value) : value; }
        }

        public Quaternion rotation
        {
            get { return m_parent != null ? m_parent.rotation * m_localRotation : m_localRotation; }
            set { m_localRotation = m_parent != null ? Quaternion.Inverse(m_parent.rotation) * value : value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        /// <summary>
        /// Internal here, while Unity's lossyScale is a public read-only property.
        /// </summary>
        internal Vector3 lossyScale { get { return m_parent != null ? Vector3.Scale(m_parent.lossyScale, m_localScale) : m_localScale; } }

        /// <summary>A point from this transform's space to world space.</summary>
        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 w = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
            return m_parent != null ? m_parent.TransformPoint(w) : w;
        }

        /// <summary>
        /// Internal here, while Unity's InverseTransformPoint is public.
        /// </summary>
        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(m_localRotation) * ((m_parent != null ? m_parent.InverseTransformPoint(p) : p) - m_localPosition);
            return new Vector3(l.x / m_localScale.x, l.y / m_localScale.y, l.z / m_localScale.z);
        }

        /// <summary>Moves along the transform's own axes.</summary>
        public void Translate(Vector3 translation) { position += rotation * translation; }
        /// <summary>
        /// Neither Translate overload here takes a Space argument, which Unity's overloads accept
        /// to move along world axes.
        /// </summary>
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
    }
}
