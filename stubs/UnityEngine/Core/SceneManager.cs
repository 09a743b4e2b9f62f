// Stand-in for Unity's UnityEngine.SceneManagement (engine not available here). Scenes are not written: loading one
// takes a frame, destroys the objects not kept with DontDestroyOnLoad and leaves the new scene empty.
namespace UnityEngine.SceneManagement
{
    using System;
    using System.Linq;

    public struct Scene
    {
        public string name { get; internal set; }

        public bool isLoaded { get; internal set; }

        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        private static Scene _active = new Scene { name = "Startup", isLoaded = true };

        internal static float LevelLoadTime;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return _active;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var operation = new AsyncOperation();
            operation.progress = 0.5f;
            Engine.EndOfFrameActions.Add(() => Engine.EndOfFrameActions.Add(() =>
            {
                Load(sceneName, mode);
                operation.Finish();
            }));
            return operation;
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Engine.EndOfFrameActions.Add(() => Load(sceneName, mode));
        }

        private static void Load(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (var go in Engine.SceneObjects.Where(g => g.transform.parent == null && !g.KeptOnLoad).ToArray())
                    Engine.DestroyNow(go);
            _active = new Scene { name = sceneName, isLoaded = true };
            LevelLoadTime = Time.time;
            Debug.Log("Scene loaded: " + sceneName);
            sceneLoaded?.Invoke(_active, mode);
        }

        internal static void Reset()
        {
            _active = new Scene { name = "Startup", isLoaded = true };
            LevelLoadTime = 0f;
        }
    }
}
