/*
 * Four-member enum with Empty at 0, so a default-initialized state is Empty; the three panels
 * follow as 1 to 3.
 */
namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.InventoryManagement.PlayerInventoryUi
{
    public enum PlayerInventoryRightButtonBlockState
    {
        Empty,
        EquipmentPanel,
        InventoryPanel,
        InboxPanel
    }
}
