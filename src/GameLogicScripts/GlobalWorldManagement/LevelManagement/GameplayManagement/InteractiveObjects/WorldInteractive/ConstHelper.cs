namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive
{
    /// <summary>
    /// Tool bits that a surface reports in its InteractiveType. Each value is the bit of the hand
    /// controller that works the surface (BaseItemController), so a tool can test the surface's
    /// mask with its own bit.
    /// </summary>
    public static class ConstHelper
    {
        /// <summary>
        /// Putty knife on a surface (BaseItemController.PuttyKnifeSurfaceHands).
        /// </summary>
        public const int ToolApplyCement = 512;

        /// <summary>
        /// Paint roller on a surface (BaseItemController.PaintRollerSurfaceHands).
        /// </summary>
        public const int ToolPainting = 64;

        /// <summary>
        /// Wallpaper roll (BaseItemController.WallpapersHands).
        /// </summary>
        public const int ToolWallpapering = 2048;

        /// <summary>
        /// Tiles (BaseItemController.TileHands).
        /// </summary>
        public const int ToolSetTile = 4096;
    }
}
