using System;
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GameLogicScripts.GameScenesManagement
{
    /// <summary>
    /// Knows every scene listed in the "ScenesData" reference and loads scenes asynchronously,
    /// raising OnSceneLoadComplete with the loaded scene's data when the load has finished.
    /// </summary>
    public class GameScenesManager
    {
        /// <summary>
        /// Keyed by scene name. Static, so GameLocation can resolve its scene without a manager
        /// reference; each new manager refills it from the reference.
        /// </summary>
        public static Dictionary<string, GameSceneData> ScenesData = new Dictionary<string, GameSceneData>();

        public event Action<GameSceneData> OnSceneLoadComplete;

        /// <summary>
        /// The reference is an object keyed by scene name, each entry holding "scene_type" (Core,
        /// GameLevel or GlobalWorld).
        /// </summary>
        public GameScenesManager()
        {
            InitScenesData();
        }

        /// <summary>
        /// Loads the scene in place of the current one; the name must be listed in ScenesData.
        /// </summary>
        public void LoadLevelOnAsync(string sceneName)
        {
            GameSceneData sceneData = ScenesData[sceneName];

            AsyncOperation loading = SceneManager.LoadSceneAsync(sceneData.SceneName);
            loading.completed += operation => OnSceneLoadComplete?.Invoke(sceneData);
        }

        private static void InitScenesData()
        {
            ScenesData.Clear();

            string scenesText = ReferencesManager.Instance.GetReference(ReferencesNames.ScenesData);
            Dictionary<string, JSONObject> scenesJson = MyJsonHelper.ConvertToDictStringObject(new JSONObject(scenesText));
            foreach (var scenePair in scenesJson)
            {
                var sceneType = (GameSceneType)Enum.Parse(typeof(GameSceneType), MyJsonHelper.GetStringField(scenePair.Value, "scene_type", string.Empty));
                ScenesData[scenePair.Key] = new GameSceneData(scenePair.Key, sceneType);
            }
        }
    }
}
