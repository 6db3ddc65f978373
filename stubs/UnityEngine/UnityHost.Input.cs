// Part of the stand-in for the Unity engine: the host's input surface.
namespace UnityEngine
{
    public static partial class UnityHost
    {
        /// <summary>Mouse position and left-button state from the next frame on.</summary>
        public static void SetMouse(Vector3 position, bool held) { Input.HostSetMouse(position, held); }

        /// <summary>The touches of the next frame only.</summary>
        public static void SetTouches(params Touch[] touches) { Input.HostSetTouches(touches); }

        /// <summary>GetKeyDown and GetKey answer true for the key in the next frame only.</summary>
        public static void PressKey(KeyCode key) { Input.HostPressKey(key); }
    }
}
