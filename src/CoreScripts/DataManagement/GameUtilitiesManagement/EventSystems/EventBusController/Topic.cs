/*
 * Declares the topic keys as a plain enum with 17 members. They take the integers 0 through 16 in
 * declaration order, so inserting a member in the middle shifts every later value.
 */
namespace CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController
{
    public enum Topic
    {
        ItemHolderSelected,
        SaveGame,
        PlayerEvents,
        PlayerStatsEvents,
        InventoryEvents,
        ItemSlotSelected,
        GameTimeStateUpdate,
        PlayerConstructionsEvents,
        FurnitureUpdateEvents,
        WallFurnitureUpdateEvents,
        CeilingItemUpdateEvents,
        InteriorPlacerUpdateEvents,
        SurfacePlacingUpdateEvents,
        CustomItemControllerEvents,
        HouseEvents,
        MoneyEvents,
        LevelStateEvents
    }
}
