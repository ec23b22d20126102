// Stand-in for the Unity engine (UnityEngine): audio sources and clips, silent but timed.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
        AudioClip() { }

        /// <summary>A blank clip: lengthSamples / frequency seconds long.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>Plays nothing; isPlaying stays true for the clip's length (forever when looping) while enabled and active.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop;
        bool playing;
        float played;

        public bool isPlaying => playing && isActiveAndEnabled;

        public void Play()
        {
            playing = clip != null;
            played = 0;
        }
        public void Stop() => playing = false;
        public void PlayOneShot(AudioClip clip) { }

        void Update()
        {
            if (!playing) return;
            played += Time.unscaledDeltaTime * Mathf.Abs(pitch);
            if (!loop && played >= clip.length) playing = false;
        }

        void OnDisable() => playing = false;
    }
}
