// Part of the stand-in for the Unity engine: Resources, read from the registry the host fills.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Assets by path, as the host registered them (UnityHost.RegisterResource).</summary>
    public static class Resources
    {
        public static Object Load(string path, Type type)
        {
            Object o;
            return UnityHost.s_resources.TryGetValue(path, out o) ? As(o, type) : null;
        }

        /// <summary>The assets registered under the folder, of the type.</summary>
        public static Object[] LoadAll(string path, Type type)
        {
            List<Object> all = new List<Object>();
            foreach (KeyValuePair<string, Object> p in UnityHost.s_resources)
            {
                Object o = p.Key.StartsWith(path + "/") ? As(p.Value, type) : null;
                if (o != null) all.Add(o);
            }
            return all.ToArray();
        }

        /// <summary>Every live object of the type, inactive ones and prefabs too.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type) { return Object.s_objects.FindAll(type.IsInstanceOfType).ToArray(); }

        /// <summary>The asset as the type asked: a prefab's component when a component type is asked.</summary>
        static Object As(Object o, Type type)
        {
            if (type.IsInstanceOfType(o)) return o;
            return o is GameObject && typeof(Component).IsAssignableFrom(type) ? ((GameObject)o).GetComponent(type) : null;
        }
    }
}
