/*
 * Six states numbered 0 to 5; GameLogicInitializationState is 0 and therefore the default.
 */
namespace GameLogicScripts
{
    public enum GameState
    {
        GameLogicInitializationState,

        GameLogicLoadingSceneState,
        GameLogicOnLevelLoadState,
        GameLogicRestoreLevelFromSaveState,
        GameLogicLocalLevelState,
        GameLogicGlobalMapState,
    }
}
