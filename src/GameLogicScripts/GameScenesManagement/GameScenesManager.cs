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
        /// Needs ReferencesManager.Instance to exist. The reference is an object keyed by scene
        /// name, each entry holding "scene_type" (Core, GameLevel or GlobalWorld, any case). An
        /// unknown or missing type gives Core.
        /// </summary>
        public GameScenesManager()
        {
            InitScenesData();
        }

        /// <summary>
        /// Loads the scene in place of the current one. A name missing from ScenesData is logged
        /// and still loaded, and reports itself as a Core scene.
        /// </summary>
        public void LoadLevelOnAsync(string sceneName)
        {
            GameSceneData sceneData;
            if (!ScenesData.TryGetValue(sceneName, out sceneData))
            {
                Debug.LogError("Scene " + sceneName + " is not listed in ScenesData");
                sceneData = new GameSceneData(sceneName, GameSceneType.Core);
            }

            AsyncOperation loading = SceneManager.LoadSceneAsync(sceneData.SceneName);
            // An operation that is already done calls the handler at once.
            loading.completed += operation => OnLoadingFinished(sceneData);
        }

        private void OnLoadingFinished(GameSceneData sceneData)
        {
            if (OnSceneLoadComplete != null)
            {
                OnSceneLoadComplete(sceneData);
            }
        }

        private static void InitScenesData()
        {
            ScenesData.Clear();

            if (ReferencesManager.Instance == null)
            {
                Debug.LogError("ScenesData can't be read: ReferencesManager is not created");
                return;
            }

            string scenesText = ReferencesManager.Instance.GetReference(ReferencesNames.ScenesData);
            if (string.IsNullOrEmpty(scenesText))
            {
                return;
            }

            Dictionary<string, JSONObject> scenesJson = MyJsonHelper.ConvertToDictStringObject(new JSONObject(scenesText));
            foreach (var scenePair in scenesJson)
            {
                string typeName = MyJsonHelper.GetStringField(scenePair.Value, "scene_type", string.Empty);

                GameSceneType sceneType;
                if (!Enum.TryParse(typeName, true, out sceneType) || !Enum.IsDefined(typeof(GameSceneType), sceneType))
                {
                    sceneType = GameSceneType.Core;
                }

                ScenesData[scenePair.Key] = new GameSceneData(scenePair.Key, sceneType);
            }
        }
    }
}
