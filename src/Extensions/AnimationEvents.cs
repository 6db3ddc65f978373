/*
 * Handlers invoked by name from animation events: they fade or jump to another node, play
 * subtitles and sound effects, and trigger particle emitters or sprite animations, either by name
 * from the assigned arrays or across all children.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Miscellaneous/Animation Utils/Animation Events")]
public class AnimationEvents : MonoBehaviour {
	 public ParticleEmitter[] m_particleEmitters;
	 public SpriteAnimation[] m_spriteAnimations;
	 public AudioClip[] m_audioClips;
	 
	 IEnumerator WhiteOutToNode(string sceneName)
	 {
		// Keeps this object alive through the node load so the fade back from white can finish
		// before it destroys itself.
		DontDestroyOnLoad(this);
		SkippableLockout.Add();
		yield return FullscreenFader.FadeToWhite();
		Node.LoadNode(sceneName);
		SkippableLockout.Subtract();
		yield return FullscreenFader.FadeFromWhite();
		Destroy(gameObject);
	 }
	 
	 void JumpToNode(string sceneName)
	 {
		SkippableLockout.Add();
		Node.LoadNode(sceneName);
		SkippableLockout.Subtract();
		Destroy(gameObject);
	 }
	 
	 void PlaySubtitle(AnimationEvent ae)
	 {
			SubtitledAudio sa = (SubtitledAudio)ae.objectReferenceParameter;
			Subtitles.PlaySubtitle(sa);
	 }
	 
	 void PlaySFX(AnimationEvent ae)
	 {
			AudioClip ac = (AudioClip)ae.objectReferenceParameter;
			AudioManager.PlaySFX(ac, true);
	 }
	 
	 void PlayRandomClip()
	 {
			AudioManager.PlaySFX(m_audioClips, true);
	 }
	 
		void FireParticleSystem(AnimationEvent ae)
		{
			foreach(ParticleEmitter pe in m_particleEmitters) {
				// Every emitter whose name matches the event's string fires, so duplicate names
				// all emit.
				if (pe.name == ae.stringParameter) {
					pe.Emit();
				}
			}
		}
		void FireAllParticleSystems(AnimationEvent ae)
		{
			// Searches children instead of the assigned array and ignores the event's parameters.
			ParticleEmitter[] pes = GetComponentsInChildren<ParticleEmitter>();
			for (int i = 0; i < pes.Length; i++) {
				pes[i].Emit();
			}
		}
		void StartAllSpriteAnimations(AnimationEvent ae)
		{
			SpriteAnimation[] saa = GetComponentsInChildren<SpriteAnimation>();
			for (int i = 0; i < saa.Length; i++) {
				saa[i].Play();
			}
		}
		void StartSpriteSequence(AnimationEvent ae)
		{
			foreach(SpriteAnimation sa in m_spriteAnimations) {
				if (sa.name == ae.stringParameter) {
					sa.Play();
				}
			}
		}
}
