/*
 * Scrolls a material's main texture and decal texture at separate rates each frame.
 */
using UnityEngine;

[AddComponentMenu("Effects/Decal Scroller")]
public class DecalScroller : MonoBehaviour {
	 public Vector2 m_bgScrollRate;
	 public Vector2 m_decalScrollRate;
	 
	 private Vector2 m_bgOffset;
	 private Vector2 m_decalOffset;
	 private Material material;
	 
		void Start () {
			// Both offsets start from the material's existing values.
			material = renderer.material;
			m_bgOffset = material.GetTextureOffset("_MainTex");
			m_decalOffset = material.GetTextureOffset("_Decal");
		}
		
		void Update () {
			m_bgOffset += m_bgScrollRate * Time.deltaTime;
			// Modulo keeps offsets within (-1, 1) as time passes, e.g. 0.9 plus 0.2 gives 0.1.
			m_bgOffset.x = m_bgOffset.x % 1.0f;
			m_bgOffset.y = m_bgOffset.y % 1.0f;
			material.SetTextureOffset("_MainTex", m_bgOffset);
			
			m_decalOffset += m_decalScrollRate * Time.deltaTime;
			m_decalOffset.x = m_decalOffset.x % 1.0f;
			m_decalOffset.y = m_decalOffset.y % 1.0f;
			material.SetTextureOffset("_Decal", m_decalOffset);
		}
}
