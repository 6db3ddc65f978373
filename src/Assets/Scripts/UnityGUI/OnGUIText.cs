using UnityEngine;

/// <summary>
/// Component for text displayed with OnGUI.
/// </summary>
[AddComponentMenu("GUI/OnGUI Text")]
public class OnGUIText : MonoBehaviour 
{
    public Rect		m_rect;					// Screen rectangle text appears in
    public GUISkin	m_skin;					// Custom GUI skin for Label
    public string	m_styleInSkin;			// Name of custom style in skin, or null for default
    public bool		m_alignToTop;			// Align text to top of layout area
    public GUIStyle m_style;				// Alternative: style set directly on Label

    public Transform m_UITransform;			// Transform for UI space; assigned from UIObject

    //
    // Properties
    //

    /// <summary>
    /// Getter/setter for whether to draw the text or not.
    /// </summary>
    public bool Visible
    { get; set; }

    /// <summary>
    /// Getter/setter for the string to display.
    /// </summary>
    public string Text
    { get; set; }

    //
    // Protected Methods
    //

    protected virtual void OnGUI()
    {
        // Draws in UI space whenever m_UITransform is assigned, otherwise in pixel space.
        if (!Visible)
            return;

        // Draw rect in UI space
        if (m_UITransform != null)
        {
            GUI.matrix = SystemGUI.LocalAdjustedMatrix(m_UITransform);
            // The group area holds the inner area; the two EndArea calls below must close them in
            // reverse order.
            GUILayout.BeginArea(SystemGUI.GroupRect(m_UITransform));

            GUILayout.BeginArea(SystemGUI.AdjustedRect(m_UITransform, m_rect));

            // Leading flexible space pushes the label to the bottom of the area; with only the
            // trailing space it sits at the top.
            if (!m_alignToTop)
                GUILayout.FlexibleSpace();
            // With no skin, m_style is used; with a skin, m_styleInSkin names the style looked up
            // in it.
            GUILayout.Label(Text, m_skin == null ? m_style : m_skin.GetStyle(m_styleInSkin) );
            GUILayout.FlexibleSpace();

            GUILayout.EndArea();

            GUILayout.EndArea();
        }

        // Draw rect in pixel space
        else
        {
            GUI.matrix = SystemGUI.AdjustedMatrix;
            GUILayout.BeginArea(m_rect);

            if (!m_alignToTop)
                GUILayout.FlexibleSpace();
            GUILayout.Label(Text, m_skin == null ? m_style : m_skin.GetStyle(m_styleInSkin) );
            GUILayout.FlexibleSpace();

            GUILayout.EndArea();
        }
    }
}
