/*
 * Event-bus message that names a source and a destination ItemHolderSlot, sent under the
 * InventoryEvents topic with the name "MoveItemHolderSlot". It only holds the two slots and moves
 * nothing itself.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.InventoryManagement;

namespace GameLogicScripts.GameDataManagement.EventBusMessages
{
    public class MoveItemHolderSlotMessage: BaseEventBusMessage
    {
        public ItemHolderSlot SourceSlot;

        public ItemHolderSlot DestinationSlot;

        public MoveItemHolderSlotMessage(ItemHolderSlot sourceSlot, ItemHolderSlot destinationSlot)
        {
            MessageType = Topic.InventoryEvents;
            MessageName = "MoveItemHolderSlot";
            
            SourceSlot  = sourceSlot;
            
            DestinationSlot = destinationSlot;
        }
    }
}
