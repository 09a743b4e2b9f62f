/*
 * Event-bus message that carries the ItemHolderSlot that was selected; it sets only the
 * ItemHolderSelected topic and leaves MessageName unset.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.InventoryManagement;

namespace GameLogicScripts.GameDataManagement.EventBusMessages
{
    public class ItemHolderSelectedMessage: BaseEventBusMessage
    {
        public ItemHolderSlot SelectedItemHolder;

        public ItemHolderSelectedMessage(ItemHolderSlot selectedItemHolderSlot)
        {
            MessageType = Topic.ItemHolderSelected;
            SelectedItemHolder = selectedItemHolderSlot;
        }
    }
}
