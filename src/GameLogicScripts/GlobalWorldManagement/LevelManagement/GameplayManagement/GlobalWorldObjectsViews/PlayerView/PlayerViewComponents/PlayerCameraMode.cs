namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerViewComponents
{
    /// <summary>
    /// Two-member enum in which Normal is 0, the default, and Underwater is 1.
    /// </summary>
    public enum PlayerCameraMode
    {
        Normal,
        Underwater
    }
}
