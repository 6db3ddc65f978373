// Part of the stand-in for the Unity engine: the host's GUI surface.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class UnityHost
    {
        /// <summary>The nth button drawn with this text in the next frame returns true (not while GUI.enabled is false).</summary>
        public static void ClickButton(string text, int nth = 1) { GUI.HostClick(text, nth); }

        /// <summary>The index-th HorizontalSlider drawn in the next frame returns this value.</summary>
        public static void SetSlider(int index, float value) { GUI.HostSetSlider(index, value); }

        /// <summary>Texts of the labels drawn in the last OnGUI pass.</summary>
        public static List<string> Labels { get { return GUI.s_labels; } }

        /// <summary>Texts of the buttons drawn in the last OnGUI pass.</summary>
        public static List<string> Buttons { get { return GUI.s_buttons; } }

        /// <summary>The labels, [buttons] and <slider index: value> of the last frame, one a line, in drawing order.</summary>
        public static string Screen() { return string.Join("\n", GUI.s_drawn); }
    }
}
