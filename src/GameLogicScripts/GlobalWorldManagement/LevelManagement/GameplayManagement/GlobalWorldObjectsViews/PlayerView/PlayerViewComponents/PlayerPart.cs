namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerViewComponents
{
    /// <summary>
    /// Six parts numbered 0 to 5; CarryObjectPoint is 0, so an unset value refers to
    /// CarryObjectPoint.
    /// </summary>
    public enum PlayerPart
    {
        CarryObjectPoint,
        MainPlayerCamera,
        LongDistancePlayerCamera,
        SkyBoxCamera,
        HandsCamera,
        InHandWorldItemPoint
    }
}
