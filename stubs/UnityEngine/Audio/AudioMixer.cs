// Stand-in for Unity's UnityEngine.Audio.AudioMixer (engine not available here): keeps the values of its exposed parameters; mixes nothing.
namespace UnityEngine.Audio
{
    using System.Collections.Generic;

    public class AudioMixer : Object
    {
        private Dictionary<string, float> _values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            var copy = new Dictionary<string, float>(_values);
            copy[name] = value;
            _values = copy;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return _values.TryGetValue(name, out value);
        }
    }
}
