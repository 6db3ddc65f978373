// Part of the stand-in for the Unity engine: the attributes the scripts use.
using System;

namespace UnityEngine
{
    /// <summary>A non-public field Unity serializes (Instantiate copies it).</summary>
    public sealed class SerializeField : Attribute { }

    public sealed class HideInInspector : Attribute { }

    public sealed class ExecuteInEditMode : Attribute { }

    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    /// <summary>AddComponent adds these components first when the object lacks them.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] m_types;

        public RequireComponent(params Type[] types) { m_types = types; }
    }
}
