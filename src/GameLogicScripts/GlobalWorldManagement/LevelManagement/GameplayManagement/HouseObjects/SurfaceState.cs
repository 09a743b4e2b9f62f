namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects
{
    /// <summary>
    /// Eight surface states numbered 0 to 7; Brick is 0 and so the default.
    /// </summary>
    public enum SurfaceState
    {
        Brick,
        WithHoles,
        Putty,
        Wallpaper,
        Paint,
        Tile,
        Laminat,
        Carpet,
    }
}
