namespace GameLogicScripts.GameScenesManagement
{
    /// <summary>
    /// One entry of the "ScenesData" reference: the scene's name as the scene loader knows it, and
    /// what kind of scene it is.
    /// </summary>
    public class GameSceneData
    {
        public GameSceneData(string sceneName, GameSceneType sceneType)
        {
            SceneName = sceneName;
            SceneType = sceneType;
        }

        public string SceneName { get; private set; }
        public GameSceneType SceneType { get; private set; }
    }
}
