/*
 * Plays a completion sound and visual effect from the single registered instance. Go returns the
 * coroutine so callers can yield on it. The coroutine ends after the effect's animation clip
 * length, or at once if the effect has no animation, and then destroys the effect.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("")]
public class CompletionFanfare : MonoBehaviour
{
	public GameObject m_visualEffect = null;
	public AudioClip m_soundEffect = null;

	static CompletionFanfare s_instance = null;
	
	public static Coroutine Go()
	{
		return s_instance.StartCoroutine( s_instance.Animate() );
	}
		
	IEnumerator Animate()
	{
		if (m_soundEffect != null)
			AudioManager.PlaySFX( m_soundEffect, true );
		
		if (m_visualEffect != null)
		{
			GameObject effect = (GameObject)Instantiate( m_visualEffect );
			
			if (effect.animation)
				yield return new WaitForSeconds(effect.animation.clip.length);
			
			Destroy( effect );
		}
	}
	
	void Awake()
	{
		if (s_instance != null)
			Debug.Log("Multiple instances of CompletionFanfare singleton.");
		else
			s_instance = this;
	}
}
