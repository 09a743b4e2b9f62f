namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive
{
    /// <summary>
    /// Interaction bits that world objects report and tool controllers test with IsSet. The values
    /// are the hand bits of BaseItemController: 1 is "nothing to do", and each tool action is the
    /// bit of the hands that perform it.
    /// </summary>
    public static class InteractiveObjectTypes
    {
        /// <summary>
        /// Reported by objects that are being moved or are finished, such as a puttied hole
        /// (BaseItemController.NotInteractive).
        /// </summary>
        public const int NON_INTERACTIVE = 1;

        /// <summary>
        /// Paint roller applies paint to a surface (BaseItemController.PaintRollerSurfaceHands).
        /// </summary>
        public const int TOOL_INTERACT_PAINT = 64;

        /// <summary>
        /// Paint roller takes paint from a bucket (BaseItemController.PaintRollerBucketHands).
        /// </summary>
        public const int TOOL_INTERACT_GET_PAINT = 128;

        /// <summary>
        /// Putty knife fills a hole or puts putty on a surface
        /// (BaseItemController.PuttyKnifeSurfaceHands).
        /// </summary>
        public const int TOOL_INTERACT_APPLY_PUTTY = 512;

        /// <summary>
        /// Putty knife takes putty from a bucket (BaseItemController.PuttyKnifeBucketHands).
        /// </summary>
        public const int TOOL_INTERACT_GET_PUTTY = 1024;
    }
}
