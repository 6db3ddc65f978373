// Stands in for the in-house sprite renderer's Sprite: it draws nothing; it keeps the shown SpriteUV, borders and collision polygons.
using System.Collections;
using UnityEngine;

/// <summary> A quad showing one SpriteUV of its SpriteMaterial; a null SpriteUV hides it </summary>
[RequireComponent(typeof(MeshRenderer))]
public class Sprite : MonoBehaviour
{
    public SpriteUV m_spriteUV;                     ///< The SpriteUV shown (null: hidden)
    public SpriteMaterial m_spriteMaterial;
    public float m_topBorder, m_bottomBorder, m_rightBorder;   ///< Fractions of the quad cut off its edges
    public CollisionPolygon[] m_collisionPolygons;
    protected int m_fade;                           ///< Counts fades, so a newer change cancels an older fade

    public SpriteMaterial SpriteMaterial { get { return m_spriteMaterial; } set { m_spriteMaterial = value; } }

    public SpriteUV GetSpriteUV() { return m_spriteUV; }

    /// <summary> Shows the SpriteUV at once (null hides the sprite) </summary>
    public void SetSpriteUV(SpriteUV uv)
    {
        m_fade++;
        m_spriteUV = uv;
    }

    /// <summary> Crossfades to the SpriteUV (null fades out); the coroutine ends when the fade is done </summary>
    public Coroutine FadeToSpriteUV(SpriteUV uv, float time)
    {
        return StartCoroutine(Fade(uv, time, ++m_fade));
    }

    protected IEnumerator Fade(SpriteUV uv, float time, int fade)
    {
        for (float elapsed = 0; elapsed < time; elapsed += Time.deltaTime)
        {
            yield return null;
            if (fade != m_fade)
                yield break;
        }
        m_spriteUV = uv;
    }

    /// <summary> Rebuilds the quad from the SpriteUV and borders: nothing is drawn in the stand-in </summary>
    public void SyncWithAtlas() { }

    public void SyncWithAtlasNoCleanup() { }

    public void DestroyFilterMesh() { }
}

/// <summary> An outline, in the sprite's local space, that takes clicks </summary>
[System.Serializable]
public class CollisionPolygon
{
    public Vector2[] points;
}
