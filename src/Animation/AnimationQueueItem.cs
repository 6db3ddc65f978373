/*
 * One queue step: an animation and seconds of its end overlapped.
 */
using UnityEngine;

[System.Serializable]
public class AnimationQueueItem {
		public string name;
		public Animation m_animation;
		public float m_endOverlapTime;
}
