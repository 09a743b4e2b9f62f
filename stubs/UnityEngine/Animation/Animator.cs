// Stand-in for Unity's UnityEngine.Animator (engine not available here): keeps its parameters, triggers and the state asked to play;
// plays its controller's clips in time only to send their events (the first clip when enabled, a trigger's clip of the same name);
// moves nothing.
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
        [System.NonSerialized]
        private AnimationClip _clip;
        [System.NonSerialized]
        private float _clipTime;
        [System.NonSerialized]
        private bool _wasActive;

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
            PlayClip(System.Array.Find(Clips, c => c.name == name));
        }

        private AnimationClip[] Clips
        {
            get { return runtimeAnimatorController == null ? new AnimationClip[0] : runtimeAnimatorController.animationClips; }
        }

        private void PlayClip(AnimationClip clip)
        {
            if (clip == null)
                return;
            _clip = clip;
            _clipTime = 0f;
        }

        /// <summary>
        /// The engine's activation call: an animator that turns enabled starts its first clip; a disabled one stops.
        /// </summary>
        internal void OnActivation()
        {
            if (isActiveAndEnabled && !_wasActive && Clips.Length > 0)
                PlayClip(Clips[0]);
            else if (!isActiveAndEnabled)
                _clip = null;
            _wasActive = isActiveAndEnabled;
        }

        /// <summary>
        /// The engine's frame: the playing clip moves on and sends the events that its time passes to this object; it
        /// stops at its end.
        /// </summary>
        internal void Advance(float deltaTime)
        {
            if (_clip == null)
                return;
            var clip = _clip;
            var from = _clipTime;
            _clipTime = Mathf.Min(from + deltaTime, clip.length);
            if (_clipTime >= clip.length)
                _clip = null;
            foreach (var e in clip.events)
                if (e.time >= from && (e.time < _clipTime || _clipTime >= clip.length))
                    SendMessage(e.functionName, e.stringParameter);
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

        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
    }

    public class AnimationEvent
    {
        /// <summary>
        /// Seconds from the clip's start.
        /// </summary>
        public float time;
        public string functionName;
        public string stringParameter;
    }
}
