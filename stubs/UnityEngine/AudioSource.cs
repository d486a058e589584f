// Stand-in for Unity's AudioSource: the values the code sets and the play state; a clip plays for its length (the placeholders are silent and of length 0).
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        private float _volume = 1f;
        private float _startTime;
        private bool _playing;

        public AudioClip clip { get; set; }

        public float volume
        {
            get => _volume;
            set => _volume = Mathf.Clamp01(value);
        }

        public bool loop { get; set; }

        public bool isPlaying => _playing && clip != null && (loop || Time.time - _startTime < clip.length);

        public void Play()
        {
            _playing = true;
            _startTime = Time.time;
        }

        public void Stop() => _playing = false;
    }
}
