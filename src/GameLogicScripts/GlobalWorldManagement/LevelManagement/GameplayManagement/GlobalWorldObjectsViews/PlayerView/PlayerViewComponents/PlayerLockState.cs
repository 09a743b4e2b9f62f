namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerViewComponents
{
    /// <summary>
    /// Four lock states in which NotLocked is 0 and the default, and FullLock is 3.
    /// </summary>
    public enum PlayerLockState
    {
        NotLocked,
        LockMovement,
        LockRotation,
        FullLock
    }
}
