/*
 * Plays a list of animations in sequence, starting each next item its overlap time before the
 * previous clip ends. Objects are hidden in Start and shown only while their clip runs. Stop sets
 * a flag that both the sequencing loop and each clip's wait check.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Game Building/Animation Queue Player")]
public class AnimationQueuePlayer : MonoBehaviour {
	 public int m_testingStartPoint;
	 public AnimationQueueItem[] m_queue;
	 public bool m_playOnStart = true; // whether this player should kick off the queue as soon as the scene starts
	 bool m_done; // whether the player is finished with the queue
	 
	 /// <summary>
	 /// Sum of clip lengths minus overlaps, e.g. a 2s clip with 0.5 overlap plus a 3s clip with
	 /// none gives 4.5.
	 /// </summary>
	 public float Length {
		 get {
			float l = 0;
			for (int i = 0; i < m_queue.Length; i++) {
				l += m_queue[i].m_animation.clip.length - m_queue[i].m_endOverlapTime;
			}
			return l;
		 }
	 }
	 
		public Coroutine PlayQueue()
		{
			// Clears an earlier Stop so the queue can be played again.
			m_done = false;
			return StartCoroutine(_PlayQueue());
		}
		
		protected IEnumerator _PlayQueue() {
			for (int i = 0; i < m_queue.Length; i++) {
				StartCoroutine(PlayAndCleanUp(m_queue[i].m_animation));
				yield return new WaitForSeconds(m_queue[i].m_animation.clip.length - m_queue[i].m_endOverlapTime);
				// Checked after the wait, so a Stop prevents the next item from starting.
				if (m_done) {
					break;
				}
			}
		}
		
		public void Stop() 
		{
			m_done = true;
		}
		
		void Awake()
		{
			for (int i = 0; i < m_queue.Length; i++) {
				if (m_queue[i].m_animation.playAutomatically) {
					Debug.LogWarning("Animation on GameObject " + m_queue[i].m_animation.gameObject.name + " is set to play automatically instead of waiting for its turn from " + gameObject.name);
				}
			}
		}

		void Start ()
		{
			for (int i = 0; i < m_queue.Length; i++) {
				m_queue[i].m_animation.gameObject.SetActiveRecursively(false);
			}
			if (m_playOnStart) {
				PlayQueue();
			}
		}
		
		IEnumerator PlayAndCleanUp(Animation a) {
			a.gameObject.SetActiveRecursively(true);
			a.Play();
			
			// wait for the animation to finish
			float endTime = Time.time + a.clip.length;
			while (Time.time < endTime && !m_done) {
				yield return 1;
			}
			
			a.gameObject.SetActiveRecursively(false);
		}
}
