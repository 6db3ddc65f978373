// Part of the stand-in for the Unity engine: the camera (orthographic, looking along +z, unrotated) and the screen.
namespace UnityEngine
{
    /// <summary>An orthographic camera mapping screen pixels to the world around its position.</summary>
    public class Camera : Behaviour
    {
        float m_aspect;

        /// <summary>Half the view's height in world units.</summary>
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;

        /// <summary>The first enabled camera of an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType(typeof(Camera)))
                {
                    if (c.enabled) return c;
                }
                return null;
            }
        }

        /// <summary>Width over height; the screen's unless set.</summary>
        public float aspect
        {
            get { return m_aspect > 0 ? m_aspect : (float)Screen.width / Screen.height; }
            set { m_aspect = value; }
        }

        /// <summary>Screen pixels (z: distance from the camera) to world.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }

        /// <summary>World to screen pixels (z: distance from the camera).</summary>
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3(((w.x - c.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
                ((w.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, w.z - c.z);
        }

        /// <summary>The ray from the near plane at that pixel along the view axis.</summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray { origin = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)) };
        }
    }

    /// <summary>The display; the host sets its size with SetResolution (1024x768 by default).</summary>
    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool showCursor { get; set; }

        static Screen() { HostReset(); }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }

        internal static void HostReset()
        {
            SetResolution(1024, 768, true);
            showCursor = true;
        }
    }
}
