/*
 * Placed, Removed and Moved take the values 0, 1 and 2 in declaration order.
 */
namespace GameLogicScripts.GameDataManagement.EventBusMessages
{
    public enum WallFurnitureUpdateType
    {
        Placed,
        Removed,
        Moved
    }
}
