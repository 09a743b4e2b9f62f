// Stand-in for Unity's UnityEngine.Animator (engine not available here): keeps its parameters, triggers and the state asked to play; moves nothing.
namespace UnityEngine
{
    using System.Collections.Generic;

    public sealed class Animator : Behaviour
    {
        // Each write replaces a collection, so a shallow copy of an animator keeps its own values.
        // A copy of the animator (Instantiate) starts with no parameters set, as a fresh one.
        [System.NonSerialized]
        private Dictionary<string, float> _floats = new Dictionary<string, float>();
        [System.NonSerialized]
        private Dictionary<string, int> _ints = new Dictionary<string, int>();
        [System.NonSerialized]
        private Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        [System.NonSerialized]
        private HashSet<string> _triggers = new HashSet<string>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        /// <summary>
        /// The state name last given to Play, or null.
        /// </summary>
        public string PlayedStateName { get; private set; }

        public void Play(string stateName)
        {
            PlayedStateName = stateName;
        }

        public void SetTrigger(string name)
        {
            _triggers = new HashSet<string>(_triggers) { name };
        }

        public void ResetTrigger(string name)
        {
            var copy = new HashSet<string>(_triggers);
            copy.Remove(name);
            _triggers = copy;
        }

        /// <summary>
        /// Whether the trigger is set and not reset yet.
        /// </summary>
        public bool IsTriggerSet(string name)
        {
            return _triggers.Contains(name);
        }

        public void SetFloat(string name, float value)
        {
            var copy = new Dictionary<string, float>(_floats);
            copy[name] = value;
            _floats = copy;
        }

        /// <summary>
        /// Moves the value toward the target: each call covers deltaTime / (dampTime + deltaTime)
        /// of the remaining gap, so after about dampTime seconds most of it is covered.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            if (dampTime <= 0f)
            {
                SetFloat(name, value);
                return;
            }
            var current = GetFloat(name);
            var step = deltaTime <= 0f ? 0f : deltaTime / (dampTime + deltaTime);
            SetFloat(name, current + (value - current) * step);
        }

        public float GetFloat(string name)
        {
            float value;
            return _floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetInteger(string name, int value)
        {
            var copy = new Dictionary<string, int>(_ints);
            copy[name] = value;
            _ints = copy;
        }

        public int GetInteger(string name)
        {
            int value;
            return _ints.TryGetValue(name, out value) ? value : 0;
        }

        public void SetBool(string name, bool value)
        {
            var copy = new Dictionary<string, bool>(_bools);
            copy[name] = value;
            _bools = copy;
        }

        public bool GetBool(string name)
        {
            bool value;
            return _bools.TryGetValue(name, out value) && value;
        }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public class AnimationClip : Object
    {
        public AnimationClip()
        {
            name = "";
        }

        /// <summary>
        /// Seconds.
        /// </summary>
        public float length { get; set; }
    }
}
