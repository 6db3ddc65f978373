/*
 * Fades a full-screen overlay to or from a colour from a single registered instance, through
 * static calls that return the coroutine so callers can yield on it. The renderer is on while a
 * fade runs and off after a fade to zero alpha, and Visible reports that state. Each fade takes a
 * new ID and quits after its next frame once a newer fade has started, so the latest call wins.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("")]
[RequireComponent(typeof(MeshRenderer))]
public class FullscreenFader : MonoBehaviour
{
	public const float s_blackFadingTime = 0.1f;
	public const float s_whiteFadingTime = 0.1f;

	protected static FullscreenFader s_instance = null;
	
	public static bool Visible
	{
		get
		{
			if (s_instance == null)
			{
				Debug.LogError("FullscreenFader has no instance.");
				return false;
			}
			else
				return s_instance.renderer.enabled;
		}
	}
	
	public static Coroutine FadeToBlack()
	{
		if (s_instance == null)
		{
			Debug.LogError("FullscreenFader has no instance.");
			return null;
		}
		else
			return s_instance.StartCoroutine( s_instance.Fade( 1f, s_blackFadingTime, Color.black ) );
	}

	public static Coroutine FadeFromBlack()
	{
		if (s_instance == null)
		{
			Debug.LogError("FullscreenFader has no instance.");
			return null;
		}
		else
			return s_instance.StartCoroutine( s_instance.Fade( 0f, s_blackFadingTime, Color.black ) );
	}

	public static Coroutine FadeToWhite()
	{
		if (s_instance == null)
		{
			Debug.LogError("FullscreenFader has no instance.");
			return null;
		}
		else
			return s_instance.StartCoroutine( s_instance.Fade( 1f, s_whiteFadingTime, Color.white ) );
	}

	public static Coroutine FadeFromWhite()
	{
		if (s_instance == null)
		{
			Debug.LogError("FullscreenFader has no instance.");
			return null;
		}
		else
			return s_instance.StartCoroutine( s_instance.Fade( 0f, 1f, Color.white ) );
	}
	
	public static Coroutine FadeCustom(float endAlpha, float duration, Color colour)
	{
		if (s_instance == null)
		{
			Debug.LogError("FullscreenFader has no instance.");
			return null;
		}
		else
			return s_instance.StartCoroutine( s_instance.Fade( endAlpha, duration, colour ) );
	}
	
	protected int m_currentCoroutineId = 0;
	
	protected int GetNewCoroutineID()
	{
		return ++m_currentCoroutineId;
	}
	
	protected int CurrentCoroutineID
	{
		get { return m_currentCoroutineId; }
	}
	
	protected void Awake()
	{
		if (s_instance != null)
			Debug.LogWarning("Multiple instances of FullscreenFader.");
		else
		{
			s_instance = this;
			// Keeps the material across scene loads; the overlay starts clear and hidden.
			DontDestroyOnLoad( renderer.material );
            renderer.material.color = Color.clear;
			renderer.enabled = false;
		}
	}
	
	protected IEnumerator Fade(float destAlpha, float overTime, Color destColour)
	{
		int id = GetNewCoroutineID();
	
		renderer.enabled = true;
		
		Color startColor = renderer.material.color;
		Color endColor = destColour;

		// A fully transparent start takes the target's RGB, so only alpha changes. For example,
		// after (1,1,1,0) a fade to black starts from (0,0,0,0) and does not pass through grey.
		if (startColor.a == 0f)
		{
			startColor = endColor;
			startColor.a = 0f;
		}

		endColor.a = destAlpha;
		
		// Progress is eased with SmoothStep: with an overTime of 0.1, the weight is 0.5 at 0.05 s.
		// A duration of zero skips straight to the end colour.
		for (float elapsed = 0; elapsed < overTime; elapsed += Time.smoothDeltaTime)
		{
			renderer.material.color = Color.Lerp( startColor, endColor, Mathf.SmoothStep( 0, 1, elapsed / overTime ) );
			yield return 1;
			
			// A newer Fade has raised the ID, so this one exits without writing the final colour
			// or touching the renderer.
			if (id != CurrentCoroutineID)
				yield break;
		}
		
		renderer.material.color = endColor;
		
		// Only a fade to zero alpha hides the renderer.
		if (destAlpha == 0f)
			renderer.enabled = false;
	}
}
