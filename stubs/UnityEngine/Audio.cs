// Stand-in for UnityEngine's AudioSource, AudioClip and AudioListener (Unity itself is not here): nothing is heard, the state is kept.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public AudioClip() { }

        internal AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; internal set; }
        public int samples { get { return (int)(length * frequency); } }
        public int frequency { get { return 44100; } }
        public int channels { get { return 2; } }
        public bool isReadyToPlay { get { return true; } }
    }

    public sealed class AudioSource : Behaviour
    {
        bool m_playing;
        bool m_paused;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        public int priority { get; set; } = 128;

        // The last clip given to PlayOneShot, and how many one-shots were asked for.
        public AudioClip lastOneShot { get; private set; }
        public int oneShotCount { get; private set; }

        public bool isPlaying { get { return m_playing && !m_paused; } }

        public void Play()
        {
            m_playing = clip != null;
            m_paused = false;
            time = 0f;
        }

        /// <summary>
        /// The delay is ignored and play starts at once. Unity waits that many samples first.
        /// </summary>
        public void Play(ulong delay) { Play(); }

        public void Stop()
        {
            m_playing = false;
            m_paused = false;
            time = 0f;
        }

        public void Pause() { if (m_playing) m_paused = true; }

        public void UnPause() { m_paused = false; }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        /// <summary>
        /// Nothing plays and volumeScale is ignored; only the clip and a count are kept. Unity
        /// plays the clip once, scaled by volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            lastOneShot = clip;
            oneShotCount++;
        }

        internal override void EngineOnEnable()
        {
            if (playOnAwake && clip != null && !m_playing) Play();
        }

        internal override void EngineOnDisable() { m_playing = false; m_paused = false; }

        internal override bool Ticks { get { return true; } }

        // A clip that is not looped ends after its length.
        internal override void EngineTick(float dt)
        {
            if (!m_playing || m_paused) return;
            time += dt * pitch;
            if (!loop && (clip == null || time >= clip.length))
            {
                m_playing = false;
                time = 0f;
            }
        }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
