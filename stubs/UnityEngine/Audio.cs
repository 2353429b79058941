// Stand-in for Unity's engine (not Unity): AudioClip and AudioSource (no sound is made; only the playing state is kept).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        [SerializeField] float m_Length;
        public float length => m_Length;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, m_Length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public bool mute;
        public bool loop;
        [SerializeField] float m_Volume = 1f;
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }

        bool started;
        float startTime;

        // Playing from Play() until Stop(), or until a non-looping clip's length has passed.
        public bool isPlaying => started && clip != null && (loop || Time.time - startTime < clip.length);

        public void Play() { started = true; startTime = Time.time; }
        public void Stop() { started = false; }
    }
}
