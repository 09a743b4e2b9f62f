namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD
{
    /// <summary>
    /// Five modes numbered 0 to 4; Off is 0, so a default-initialized mode is Off.
    /// </summary>
    public enum PlayerControlsMode
    {
        Off,
        EmptyHands,
        MeleeItem,
        ConstructionItem,
        InteriorPlacerItem
    }
}
