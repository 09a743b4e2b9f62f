/*
 * Owns the player's PlayerInventory and reacts to EventBus messages on Topic.InventoryEvents,
 * subscribing to them in the constructor. "TakeAllFromSlaveInventory" merges the inventory set
 * earlier by SetSlaveInventory into the bag. "MoveItemHolderSlot" either swaps or stacks two slots
 * directly or opens a dialog view that receives both slots. InitializeDefault or RestoreFromModel
 * must run before messages arrive, because the inventory's fields start out null.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DisplayManagement;
using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.InventoryManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.InventoryManagement.PlayerInventoryUi;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemHolderManagement;
using GameLogicScripts.GameDataManagement.EventBusMessages;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.InventoryManagement
{
    public class PlayerInventoryController : ISubscriber
    {
        public PlayerInventory PlayerInventory;
        /// <summary>
        /// Another inventory the player can take from. It stays null until SetSlaveInventory is
        /// called, and a null value turns TakeAllFromSlaveInventory into a no-op.
        /// </summary>
        public Inventory SlaveInventory { get; private set; }
        public PlayerInventoryController()
        {
            PlayerInventory = new PlayerInventory();
            EventBus.Instance.Subscribe(Topic.InventoryEvents, this);
        }

        public void InitializeDefault()
        {
            PlayerInventory.InitializeDefault();
        }

        public void RestoreFromModel(PlayerInventorySaveModel playerInventorySaveModel)
        {
            PlayerInventory.RestoreFromModel(playerInventorySaveModel);
        }

        public void SetSlaveInventory(Inventory inventory)
        {
            SlaveInventory = inventory;
        }

        private void TakeAllFromSlaveInventory()
        {
            if (SlaveInventory != null)
            {
                PlayerInventory.Merge(SlaveInventory);
            }
        }
        
        /// <summary>
        /// Collects every non-null holder from the bag and then clears the bag. The returned list
        /// holds the same holder objects that were in the slots.
        /// </summary>
        public List<ItemHolder> GetAllItemsFromInventoryAndClearItAfter()
        {
            List<ItemHolder> items = new List<ItemHolder>();
            for (int i = 0; i < PlayerInventory.BagInventory.MaxSlotsAmount; i++)
            {
                ItemHolder itemHolder = PlayerInventory.BagInventory.GetItemHolderAtSlotIndex(i);
                if (itemHolder != ItemHolder.ItemHolderNull)
                {
                    items.Add(itemHolder);
                }
            }
            PlayerInventory.BagInventory.Clear();
            return items;
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if (baseMessage.MessageType == Topic.InventoryEvents)
            {
                if (baseMessage.MessageName == "TakeAllFromSlaveInventory")
                {
                    TakeAllFromSlaveInventory();
                }
                else if (baseMessage.MessageName == "MoveItemHolderSlot")
                {
                    // A "MoveItemHolderSlot" message must be a MoveItemHolderSlotMessage, because
                    // the as cast yields null otherwise.
                    var eventData = baseMessage as MoveItemHolderSlotMessage;
                    MoveItemHolderSlotOnAnother(eventData.SourceSlot, eventData.DestinationSlot);
                }
            }
        }

        private void MoveItemHolderSlotOnAnother(ItemHolderSlot sourceSlot, ItemHolderSlot destinationSlot)
        {
            MoveBetweenSlots(sourceSlot, destinationSlot);
        }

        private void MoveBetweenSlots(ItemHolderSlot sourceSlot, ItemHolderSlot destinationSlot)
        {
            // Moving a stack of more than one item onto an empty slot opens the
            // "MoveToInventoryPanel" dialog with both slots. For example, 5 arrows dragged onto a
            // free slot open the dialog, while 1 arrow or an occupied destination goes straight to
            // SwapOrStackSlots.
            if(sourceSlot.GetItem().GetItemAmount() > 1 && destinationSlot.IsFree())
            {
                var view = DisplayManager.Instance.ShowDialogView("MoveToInventoryPanel", null) as MoveToInventoryPanel;
                view.SetData(sourceSlot, destinationSlot);
            }
            else
            {
                Inventory.SwapOrStackSlots(sourceSlot, destinationSlot);
            }
        }

        /// <summary>
        /// Publishes the localized "ui-slot_requirement_false" phrase as a ShowLogText UI event.
        /// </summary>
        private void OnRequirementCheckFalse()
        {
            var textPhrase = Localization.Get("ui-slot_requirement_false");
            UiEventsBroadcaster.Instance.Publish(UiEventType.ShowLogText, new UiShowLogTextMessage("ShowLogText", textPhrase));
        }
    }
}
