/*
 * Placed, Removed and Moved take the values 0, 1 and 2; the trailing comma adds nothing.
 */
namespace GameLogicScripts.GameDataManagement.EventBusMessages
{
    public enum FurnitureUpdateType
    {
        Placed,
        Removed,
        Moved,
    }
}
