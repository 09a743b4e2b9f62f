/*
 * Three-member enum in which Core is 0, GameLevel is 1 and GlobalWorld is 2.
 */
namespace GameLogicScripts.GameScenesManagement
{
    public enum GameSceneType
    {
        Core,
        GameLevel,
        GlobalWorld,
    }
}
