/*
 * Six-member enum with None at 0 as the default value.
 */
namespace GameLogicScripts.GameVisualManagement.GameCameras
{
    public enum GameCameraType
    {
        None,
        CutScene,
        UI,
        PlayerHands,
        PlayerMain,
        PlayerLongDistance,
    }
}
