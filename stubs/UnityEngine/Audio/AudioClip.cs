// Stand-in for Unity's UnityEngine.AudioClip (engine not available here): a named sound asset with a length and no samples.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private int _samples;
        private int _frequency = 44100;

        /// <summary>
        /// A silent clip of length 0, as the resource loader's placeholder.
        /// </summary>
        private AudioClip()
        {
            name = "";
        }

        /// <summary>
        /// Seconds: samples / frequency.
        /// </summary>
        public float length
        {
            get { return _frequency > 0 ? (float)_samples / _frequency : 0f; }
        }

        /// <summary>
        /// A silent clip of lengthSamples samples at frequency samples a second.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, _samples = lengthSamples, _frequency = frequency };
        }
    }
}
