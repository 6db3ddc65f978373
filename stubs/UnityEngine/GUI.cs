// Part of the stand-in for the Unity engine: the immediate-mode GUI. It draws and lays out nothing; it records the texts of
// labels, buttons and sliders for the host, and answers the clicks and slider values the host queued.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Controls at a given rectangle, and the GUI state.</summary>
    public static class GUI
    {
        static GUISkin s_skin, s_defaultSkin;
        static readonly List<(string, int)> s_clicks = new List<(string, int)>();
        static readonly Dictionary<int, float> s_nextSliders = new Dictionary<int, float>();
        static Dictionary<int, float> s_sliders = new Dictionary<int, float>();
        static int s_sliderCount;
        internal static readonly List<string> s_labels = new List<string>(), s_buttons = new List<string>(), s_drawn = new List<string>();
        internal static readonly Stack<Rect> s_areas = new Stack<Rect>();

        static GUI() { HostBeginFrame(); }

        public static Matrix4x4 matrix { get; set; }
        public static Color color { get; set; }
        public static Color contentColor { get; set; }
        public static bool enabled { get; set; }
        /// <summary>The skin in use; null means the default skin.</summary>
        public static GUISkin skin
        {
            get { return s_skin ?? (s_skin = s_defaultSkin ?? (s_defaultSkin = ScriptableObject.CreateInstance<GUISkin>())); }
            set { s_skin = value; }
        }

        public static void Label(Rect position, string text, GUIStyle style = null) { RecordLabel(text); }
        public static bool Button(Rect position, string text, GUIStyle style = null) { return RecordButton(text); }

        internal static void RecordLabel(string text)
        {
            s_labels.Add(text ?? "");
            s_drawn.Add(text ?? "");
        }

        /// <summary>
        /// Records a button; true if the host queued a click on the n-th button of its text in this frame (this one being
        /// the n-th) and the GUI is enabled.
        /// </summary>
        internal static bool RecordButton(string text)
        {
            text = text ?? "";
            s_buttons.Add(text);
            s_drawn.Add("[" + text + "]");
            return enabled && s_clicks.Remove((text, s_buttons.Count(b => b == text)));
        }

        /// <summary>Records a slider as "<slider index: value>"; the value the host queued for it, else the value given.</summary>
        internal static float Slider(float value, float left, float right)
        {
            float v;
            int index = s_sliderCount++;
            if (s_sliders.TryGetValue(index, out v)) value = Mathf.Clamp(v, Mathf.Min(left, right), Mathf.Max(left, right));
            s_drawn.Add("<slider " + index + ": " + value.ToString("0.00", CultureInfo.InvariantCulture) + ">");
            return value;
        }

        internal static void HostClick(string text, int nth) { s_clicks.Add((text, nth)); }
        internal static void HostSetSlider(int index, float value) { s_nextSliders[index] = value; }

        /// <summary>Resets the GUI state and the records before the frame's OnGUI calls.</summary>
        internal static void HostBeginFrame()
        {
            matrix = Matrix4x4.identity;
            color = contentColor = Color.white;
            enabled = true;
            s_skin = null;
            s_areas.Clear();
            s_labels.Clear();
            s_buttons.Clear();
            s_drawn.Clear();
            s_sliders = new Dictionary<int, float>(s_nextSliders);
            s_nextSliders.Clear();
            s_sliderCount = 0;
        }

        /// <summary>Drops the slider values and the clicks queued for the frame that ended.</summary>
        internal static void HostEndFrame()
        {
            s_sliders.Clear();
            s_clicks.Clear();
        }

        internal static void HostReset()
        {
            HostBeginFrame();
            s_clicks.Clear();
            s_defaultSkin = null;
            Screen.HostReset();
        }
    }

    /// <summary>Controls placed one after the other in the current area (no layout is done here).</summary>
    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { GUI.RecordLabel(text); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.RecordLabel(text); }
        /// <summary>An image: nothing to record.</summary>
        public static void Label(Texture image, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.RecordButton(text); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.RecordButton(text); }
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return GUI.Slider(value, leftValue, rightValue); }
        public static void BeginArea(Rect screenRect) { GUI.s_areas.Push(screenRect); }
        public static void BeginArea(Rect screenRect, GUIStyle style) { GUI.s_areas.Push(screenRect); }
        public static void EndArea() { GUI.s_areas.Pop(); }
        // Groups and spaces only place controls: nothing to do here.
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void FlexibleSpace() { }
        public static void Space(float pixels) { }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
    }

    /// <summary>Where the last layout group went.</summary>
    public static class GUILayoutUtility
    {
        /// <summary>With no layout done, the last group is taken to fill the current area (in its own coordinates).</summary>
        public static Rect GetLastRect()
        {
            Rect a = GUI.s_areas.Count > 0 ? GUI.s_areas.Peek() : new Rect(0, 0, Screen.width, Screen.height);
            return new Rect(0, 0, a.width, a.height);
        }
    }

    /// <summary>A size option for a layout control.</summary>
    public class GUILayoutOption { }

    /// <summary>How a control looks; `(GUIStyle)"name"` takes the style of that name from the current skin.</summary>
    [Serializable]
    public class GUIStyle
    {
        public TextAnchor alignment;
        public GUIStyleState normal = new GUIStyleState();

        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            alignment = other.alignment;
            normal = new GUIStyleState { textColor = other.normal.textColor };
        }

        public static GUIStyle none { get { return new GUIStyle(); } }
        public static implicit operator GUIStyle(string name) { return GUI.skin.GetStyle(name); }
    }

    /// <summary>The look of a style in one state.</summary>
    [Serializable]
    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    /// <summary>A set of styles by name (made on first use).</summary>
    public class GUISkin : ScriptableObject
    {
        readonly Dictionary<string, GUIStyle> m_styles = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);

        public GUIStyle box { get { return GetStyle("box"); } }
        public GUIStyle textField { get { return GetStyle("textfield"); } }

        public GUIStyle GetStyle(string styleName)
        {
            GUIStyle s;
            if (!m_styles.TryGetValue(styleName ?? "", out s))
            {
                m_styles[styleName ?? ""] = s = new GUIStyle();
            }
            return s;
        }
    }

    public enum TextAnchor { UpperLeft, UpperRight = 2 }
}
