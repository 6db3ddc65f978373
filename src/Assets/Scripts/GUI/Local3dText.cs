/*
 * Keeps a TextMesh showing a TaggedText after escape interpretation. In play mode the text goes
 * through LocalText.Get every frame; in the editor the raw text is written only when it changes.
 */
using UnityEngine;

[AddComponentMenu("Text/Local 3D Text")]
[RequireComponent(typeof(TextMesh))]
[RequireComponent(typeof(MeshRenderer))]
[ExecuteInEditMode]
public class Local3dText : MonoBehaviour
{
	public TaggedText m_text;
	public TextMesh m_textMesh;
	
	public void Reset()
	{
		m_textMesh = GetComponent<TextMesh>();
	}

	protected void Update()
	{
		if (Application.isPlaying)
			m_textMesh.text = m_text != null ? LocalText.Get( Stringx.InterpretEscapeStrings( m_text.text ) ) : string.Empty;
		else
		{
			string textText = m_text != null ? Stringx.InterpretEscapeStrings(m_text.text) : string.Empty;
			if (m_textMesh.text != textText)
				m_textMesh.text = textText;
		}
	}
}
