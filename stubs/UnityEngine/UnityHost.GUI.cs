// Part of the stand-in for the Unity engine: the host's GUI surface.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class UnityHost
    {
        /// <summary>The next button drawn with this text (while GUI.enabled) returns true, once.</summary>
        public static void ClickButton(string text) { GUI.HostClick(text); }

        /// <summary>The index-th HorizontalSlider drawn in the next frame returns this value.</summary>
        public static void SetSlider(int index, float value) { GUI.HostSetSlider(index, value); }

        /// <summary>Texts of the labels drawn in the last OnGUI pass.</summary>
        public static List<string> Labels { get { return GUI.s_labels; } }

        /// <summary>Texts of the buttons drawn in the last OnGUI pass.</summary>
        public static List<string> Buttons { get { return GUI.s_buttons; } }

        /// <summary>The labels and [buttons] of the last frame, one a line, in drawing order.</summary>
        public static string Screen() { return string.Join("\n", GUI.s_drawn); }
    }
}
