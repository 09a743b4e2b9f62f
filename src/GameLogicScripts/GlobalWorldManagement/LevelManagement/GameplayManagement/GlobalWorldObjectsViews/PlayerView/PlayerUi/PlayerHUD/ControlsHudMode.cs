/*
 * Two-member enum in which Off is 0, the default, and Character is 1.
 */
namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD
{
    public enum ControlsHudMode
    {
        Off,
        Character
    }
}
