// Stand-in for Unity's UnityEngine.ParticleSystem (engine not available here): keeps its emission settings; emits nothing.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        private bool _emissionEnabled = true;
        private float _rateOverTimeMultiplier = 10f;

        /// <summary>
        /// A handle on this system's emission settings: writes through it change the system.
        /// </summary>
        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem _system;

            internal EmissionModule(ParticleSystem system)
            {
                _system = system;
            }

            public bool enabled
            {
                get { return _system._emissionEnabled; }
                set { _system._emissionEnabled = value; }
            }

            /// <summary>
            /// Particles per second.
            /// </summary>
            public float rateOverTimeMultiplier
            {
                get { return _system._rateOverTimeMultiplier; }
                set { _system._rateOverTimeMultiplier = value; }
            }
        }
    }
}
