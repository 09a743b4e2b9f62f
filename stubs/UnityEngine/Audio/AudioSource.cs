// Stand-in for Unity's UnityEngine.AudioSource and AudioListener (engine not available here): keep what is set to play and for how long; no sound is made.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        // A copy of the source (Instantiate) starts silent.
        [System.NonSerialized]
        private bool _playing;
        [System.NonSerialized]
        private float _startTime;
        [System.NonSerialized]
        private int _startFrame;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public bool loop { get; set; }

        /// <summary>
        /// True from Play until Stop, or, for a clip that does not loop, until its length has
        /// passed (a clip of length 0 plays for the frame it was started in). Never true while
        /// the source is disabled or its object inactive.
        /// </summary>
        public bool isPlaying
        {
            get
            {
                if (!_playing || clip == null || !isActiveAndEnabled)
                    return false;
                if (loop || Time.frameCount == _startFrame)
                    return true;
                return Time.time - _startTime < clip.length;
            }
        }

        public void Play()
        {
            _playing = true;
            _startTime = Time.time;
            _startFrame = Time.frameCount;
        }

        public void Stop()
        {
            _playing = false;
        }
    }

    public sealed class AudioListener : Behaviour
    {
    }
}
