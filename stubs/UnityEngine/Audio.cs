// Stand-in for the Unity engine: AudioSource and AudioClip (silent; only play time is kept).
namespace UnityEngine
{
    /// <summary>A clip is only a length here: <c>new AudioClip { length = 2f }</c>.</summary>
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    /// <summary>Plays for its clip's length, or until Stop when loop is set. Without a clip Play does
    /// nothing. Deactivating or disabling the source stops it.</summary>
    public class AudioSource : Behaviour
    {
        float playTime;
        bool playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying => playing;

        public void Play()
        {
            if (clip == null || !enabled || !gameObject.activeInHierarchy) return;
            playing = true;
            playTime = 0;
        }

        public void Stop() { playing = false; playTime = 0; }

        internal void Step(float dt)
        {
            if (!playing) return;
            playTime += dt;
            if (playTime >= clip.length && !loop) Stop();
        }

        internal override void LiveChanged(bool isLive) { if (!isLive) Stop(); }
    }
}
