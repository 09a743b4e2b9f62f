/*
 * Adds Updated as value 3 after Placed, Removed and Moved, which are 0 to 2.
 */
namespace GameLogicScripts.GameDataManagement.EventBusMessages
{
    public enum SurfacePlacingeUpdateType
    {
        Placed,
        Removed,
        Moved,
        Updated,
    }
}
