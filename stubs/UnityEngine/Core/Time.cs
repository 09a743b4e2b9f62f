// Stand-in for Unity's UnityEngine.Time (engine not available here): game time advances by a fixed step a frame.
namespace UnityEngine
{
    public static class Time
    {
        private static float _lastDelta;

        public static float time { get; private set; }

        public static float deltaTime { get; private set; }

        public static float unscaledTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float smoothDeltaTime
        {
            get { return (deltaTime + _lastDelta) * 0.5f; }
        }

        public static float timeScale { get; set; } = 1f;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float realtimeSinceStartup
        {
            get { return unscaledTime; }
        }

        public static float timeSinceLevelLoad
        {
            get { return time - SceneManagement.SceneManager.LevelLoadTime; }
        }

        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            _lastDelta = deltaTime;
            unscaledDeltaTime = step;
            unscaledTime += step;
            deltaTime = step * timeScale;
            time += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = _lastDelta = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
