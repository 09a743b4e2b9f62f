namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive
{
    /// <summary>
    /// Holds the interaction states shared by placed furniture.
    /// </summary>
    public static class BaseInteractiveObject
    {
        /// <summary>
        /// Move (1) while the item is carried, Place (2) once it stands and the empty hands can
        /// pick it up again; the same numbers as BaseItemController.NotInteractive and EmptyHands.
        /// </summary>
        public enum InteractType
        {
            Move = 1,
            Place = 2
        }
    }
}
