// Part of the stand-in for the Unity engine: the base of every engine object (life, cloning, destruction, search).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>Base of every engine object; a destroyed object compares equal to null.</summary>
    public class Object
    {
        /// <summary>Every live object, in creation order.</summary>
        internal static readonly List<Object> s_objects = new List<Object>();
        /// <summary>Objects to destroy at the end of a frame, with the time they are due.</summary>
        internal static readonly List<KeyValuePair<Object, float>> s_pending = new List<KeyValuePair<Object, float>>();

        string m_name = "";
        [NonSerialized] internal bool m_destroyed, m_keep;

        public Object() { s_objects.Add(this); }

        public virtual string name { get { return m_name; } set { m_name = value; } }

        static bool Alive(Object o) { return (object)o != null && !o.m_destroyed; }

        public static implicit operator bool(Object o) { return Alive(o); }
        public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && !Alive(this); }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// <summary>Destroys the object at the end of the frame, or once t seconds have passed.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            s_pending.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        /// <summary>Keeps the object (a component's: its GameObject) when a level loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            (target is Component ? ((Component)target).gameObject : target).m_keep = true;
        }

        /// <summary>Live objects of the type; components and GameObjects only of active objects in the scene.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            return s_objects.FindAll(o => type.IsInstanceOfType(o) && (o is Component ? ((Component)o).gameObject.Running
                : !(o is GameObject) || ((GameObject)o).Running)).ToArray();
        }

        public static Object Instantiate(Object original) { return Clone(original, false, Vector3.zero, Quaternion.identity); }

        /// <summary>Clones an object (see Clone) and places the clone's root there before it wakes.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }

        /// <summary>
        /// Clones an object. A GameObject (or a component's GameObject) is cloned with its children and all their components;
        /// serialized fields are copied and references into the copied hierarchy point at the copies. Returns the clone of
        /// the argument.
        /// </summary>
        static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            GameObject root = original is Component ? ((Component)original).gameObject : original as GameObject;
            if (root == null)
            {
                Object o = (Object)original.MemberwiseClone();
                o.m_name += "(Clone)";
                s_objects.Add(o);
                return o;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(root, null, map);
            copy.name += "(Clone)";
            foreach (KeyValuePair<Object, Object> p in map)
            {
                if (p.Key is Component)
                {
                    CopyFields(p.Key, p.Value, map, false);
                }
            }
            if (place)
            {
                copy.transform.m_localPosition = position;
                copy.transform.m_localRotation = rotation;
            }
            copy.Refresh(true);
            return map[original];
        }

        static GameObject CloneTree(GameObject g, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject c = new GameObject(g.name);
            c.m_active = g.m_active;
            c.layer = g.layer;
            map[g] = c;
            map[g.transform] = c.transform;
            c.transform.m_parent = parent;
            if (parent != null)
            {
                parent.m_children.Add(c.transform);
            }
            foreach (Component k in g.m_components)
            {
                if (!(k is Transform))
                {
                    Component n = (Component)Activator.CreateInstance(k.GetType());
                    n.m_gameObject = c;
                    c.m_components.Add(n);
                    map[k] = n;
                }
            }
            foreach (Transform child in g.transform.m_children)
            {
                CloneTree(child.gameObject, c.transform, map);
            }
            return c;
        }

        /// <summary>
        /// Copies the fields Unity serializes (public or [SerializeField], and the engine's own state) from one object to
        /// another, or all fields when <paramref name="all"/> (nested serializable values).
        /// </summary>
        static void CopyFields(object from, object to, Dictionary<Object, Object> map, bool all)
        {
            for (Type t = from.GetType(); t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (all || !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (t.Assembly == typeof(Object).Assembly || f.IsPublic
                        || f.IsDefined(typeof(SerializeField), false)))
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                    }
                }
            }
        }

        /// <summary>
        /// A copy of a field's value: references into the cloned hierarchy remapped; arrays, lists, serializable values and the
        /// engine's own state values copied.
        /// </summary>
        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            Type t = v.GetType();
            Object o = v as Object, c;
            if ((object)o != null) return map.TryGetValue(o, out c) ? c : o;
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Array)
            {
                Array a = (Array)((Array)v).Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map), i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) l.Add(CopyValue(e, map));
                return l;
            }
            if (t.Assembly == typeof(Object).Assembly || t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System"))
            {
                object r = t.IsValueType ? v : RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, r, map, true);
                return r;
            }
            return v;
        }

        /// <summary>Destroys an object now: a GameObject with its children, a component from its GameObject.</summary>
        internal static void DestroyNow(Object o)
        {
            if (!Alive(o)) return;
            GameObject g = o as GameObject;
            if (g != null)
            {
                foreach (Transform child in g.transform)
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in g.m_components.ToArray())
                {
                    c.Kill();
                }
                if (g.transform.m_parent != null)
                {
                    g.transform.m_parent.m_children.Remove(g.transform);
                }
            }
            else if (o is Component)
            {
                ((Component)o).Kill();
                ((Component)o).gameObject.m_components.Remove((Component)o);
            }
            o.m_destroyed = true;
            s_objects.Remove(o);
        }

        /// <summary>Runs the Destroy calls that are due.</summary>
        internal static void DestroyDue()
        {
            for (int i = 0; i < s_pending.Count; i++)
            {
                if (s_pending[i].Value <= Time.time + 1e-4f)
                {
                    Object o = s_pending[i].Key;
                    s_pending.RemoveAt(i--);
                    DestroyNow(o);
                }
            }
        }
    }
}
