// Part of the stand-in for the Unity engine: AudioClip and AudioSource. Nothing is heard: a source only keeps its play time.
namespace UnityEngine
{
    /// <summary>A sound asset of a length in seconds.</summary>
    public class AudioClip : Object
    {
        /// <summary>Stand-in only: a clip of this name and length in seconds.</summary>
        public AudioClip(string name, float length) { this.name = name; this.length = length; }

        public float length { get; private set; }
    }

    /// <summary>Plays a clip: its time advances each frame while playing, and it stops at the clip's end unless looping.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, time;
        public bool loop;

        [System.NonSerialized] bool m_playing;

        public bool isPlaying { get { return m_playing; } }

        /// <summary>Plays the clip from its start.</summary>
        public void Play()
        {
            time = 0;
            m_playing = clip != null;
        }

        public void Stop() { m_playing = false; time = 0; }

        internal override void EngineFrame()
        {
            if (!m_playing) return;
            time += Time.deltaTime;
            if (time >= clip.length)
            {
                if (loop && clip.length > 0) time = Mathf.Repeat(time, clip.length);
                else Stop();
            }
        }
    }
}
