// Stand-in for Unity's AudioSource: plays nothing; isPlaying until the clip's length has passed in game time; remembers the last one-shot clip.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        bool playing, paused;
        double start;
        float pausedAt;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public AudioClip lastOneShot { get; private set; }

        public bool isPlaying { get { return playing && !paused && clip != null && Time.now - start < clip.length; } }
        public float time
        {
            get { return paused ? pausedAt : isPlaying ? (float)(Time.now - start) : 0; }
            set { start = Time.now - value; pausedAt = value; }
        }

        public void Play() { playing = true; paused = false; start = Time.now; }
        public void Pause() { if (isPlaying) { pausedAt = time; paused = true; } }
        public void UnPause() { if (paused) { start = Time.now - pausedAt; paused = false; } }
        public void Stop() { playing = paused = false; }
        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
    }
}
