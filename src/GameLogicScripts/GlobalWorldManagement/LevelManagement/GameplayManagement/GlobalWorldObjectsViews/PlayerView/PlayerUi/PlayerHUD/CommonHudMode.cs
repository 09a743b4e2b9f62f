/*
 * Four modes numbered 0 to 3, with Off at 0 as the default.
 */
namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD
{
    public enum CommonHudMode
    {
        Off,
        OptionsOnly,
        OptionsAndLog,
        Full
    }
}
