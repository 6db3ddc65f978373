/*
 * Fades an interaction icon in to a fixed alpha and out again, then destroys its parent object.
 * Show and Hide set the target and the direction. Update steps the alpha and writes it to the
 * material in one of two colour forms, chosen in Start by shader name. It plays the attached
 * animation only when no fade is running.
 */
using UnityEngine;

[AddComponentMenu("")]
public class InteractIcon : MonoBehaviour
{
	protected float m_targetAlpha;
	protected float m_currentAlpha;
	protected bool m_fadeIn, m_fadeOut;
	protected bool m_premultiplied;
	
	public float m_fadeInTime = 0.1f;
	public float m_fadeOutTime = 0.5f;
	
	public void Show()
	{
		m_targetAlpha = 0.7f;
		m_fadeIn = true;
		m_fadeOut = false;
	}
	
	public void Hide()
	{
		m_targetAlpha = 0;
		m_fadeIn = false;
		m_fadeOut = true;
	}
	
	protected void Update()
	{
		if (m_fadeOut)
		{
			if (m_currentAlpha > m_targetAlpha)
				m_currentAlpha -= Time.deltaTime / m_fadeOutTime;
			else
				Destroy( renderer.transform.parent.gameObject );
		}
		
		if (m_fadeIn)
		{
			if (m_currentAlpha < m_targetAlpha)
				m_currentAlpha += Time.deltaTime / m_fadeInTime;
			else
			{
				m_fadeIn = false;
				// Clamps the overshoot: with a fade-in time of 0.1, the last step can pass 0.7, so
				// alpha is set back to the target.
				m_currentAlpha = m_targetAlpha;
			}
		}
		
		Animation anim = renderer.animation;
		if (anim == null)
			anim = renderer.transform.parent.animation;
	
		if (m_fadeIn || m_fadeOut)
		{
			if (m_premultiplied)
			{
				// A premultiplied shader carries the alpha in RGB, so here the icon fades by
				// brightening or darkening with zero alpha.
				renderer.material.color = new Color( m_currentAlpha, m_currentAlpha, m_currentAlpha, 0 ) * 0.5f;
			
				if (anim != null)
					anim.Stop();
			}
			else
				renderer.material.color = new Color( 1, 1, 1, m_currentAlpha ) * 0.5f;
		}
		else
		{
			if (anim != null)
				anim.Play();
		}
	}

	protected void Start()
	{
		m_premultiplied = renderer.material.shader.name.ToLower().Contains("premultiplied");
		
		if (m_premultiplied)
			renderer.material.color = new Color( 0, 0, 0, 0 ) * 0.5f;
		else
			renderer.material.color = new Color( 1, 1, 1, 0 ) * 0.5f;
	}
}
