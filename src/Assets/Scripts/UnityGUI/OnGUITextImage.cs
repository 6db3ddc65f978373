using UnityEngine;

/// <summary>
/// Plcement of image relative to text
/// </summary>
public enum OnGUITextImagePlacement
{
    ABOVE,
    BELOW
}

/// <summary>
/// Component for controling text and an image above or below it in a popup message.
/// </summary>
[AddComponentMenu("GUI/OnGUI Text + Image")]
public class OnGUITextImage : OnGUIText
{
    public OnGUITextImagePlacement m_placement;

    //
    // Properties
    //

    public Texture Image
    { get; set; }

    //
    // Protected Methods
    //
	
    protected override void OnGUI()
    {
        if (!Visible)
            return;

        // Always draws in pixel space; this override does not use m_UITransform.
        GUI.matrix = SystemGUI.AdjustedMatrix;
        GUILayout.BeginArea(m_rect);

        if (!m_alignToTop)
            GUILayout.FlexibleSpace();

        // Image above text
        if (m_placement == OnGUITextImagePlacement.ABOVE && Image != null)
        {
            // Flexible space on both sides centres the image horizontally.
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Label(Image);
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
        }

        // Text
        GUILayout.Label(Text, m_skin == null ? m_style : m_skin.GetStyle(m_styleInSkin) );

        // Image below text
        if (m_placement == OnGUITextImagePlacement.BELOW && Image != null)
        {
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Label(Image);
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
        }

        // Closes the vertical centring begun before the image and text.
        GUILayout.FlexibleSpace();
        GUILayout.EndArea();
    }
}
