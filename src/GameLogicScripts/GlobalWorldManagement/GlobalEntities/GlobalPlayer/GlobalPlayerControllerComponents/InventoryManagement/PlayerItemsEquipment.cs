/*
 * Holds the player's fixed tool slots and turns inventory selection messages from the event bus
 * into one slot-selected broadcast. Each constructor fills its slots, either from default items
 * for a new game or from a save model. Both then call InitializeMainData, which adds the shared
 * and sale terminal slots and subscribes to inventory events. ReceiveMessage maps each selection
 * name to one slot and passes it to SendSelectEvent, which republishes it under the
 * ItemSlotSelected topic. GetSaveModel stores only the mop, PDA, paint roller and putty knife
 * slots, so the other three are rebuilt on every load.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.ModelViewEvent;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.InventoryManagement;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemHolderManagement;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.InventoryManagement
{
    /// <summary>
    /// The class designed to provide player items equipment (Mop, Bucket, Paint Roller, Putty Knife etc) for player
    /// </summary>
    public class PlayerItemsEquipment : IModelViewSubscriber, ISubscriber
    {
        /// <summary>
        /// The mop item selected slot
        /// </summary>
        private ItemHolderSlot _mopSlot;

        /// <summary>
        /// The shared item selected slot
        /// </summary>
        private ItemHolderSlot _sharedSlot;

        /// <summary>
        /// The PDA item selected slot
        /// </summary>
        private ItemHolderSlot _pdaSlot;

        /// <summary>
        /// The paint roller item selected slot
        /// </summary>
        private ItemHolderSlot _paintRollerSlot;

        /// <summary>
        /// The sale terminal item slot
        /// </summary>
        private ItemHolderSlot _saleTerminalSlot;

        /// <summary>
        /// The putty knife item slot
        /// </summary>
        private ItemHolderSlot _puttyKnifeSlot;

        /// <summary>
        /// The vacuum cleaner item slot
        /// </summary>
        private ItemHolderSlot _vacuumCleanerSlot;

        /// <summary>
        /// Creates the new instance of PlayerItemsEquipment
        /// </summary>
        public PlayerItemsEquipment()
        {
            // For a new game each slot starts empty and is subscribed to this object first, so
            // that the holder set right after is already seen by this subscriber. The holder is
            // built for its default item, looked up by id in the item pool.
            _mopSlot = new ItemHolderSlot(null);
            _mopSlot.Subscribe(this);
            _mopSlot.SetItem(ItemHolderFactory.Instance.CreateItemHolder(ItemBasePool.Instance.GetItem("mop_level_1"), 1, 1.0f));

            _pdaSlot = new ItemHolderSlot(null);
            _pdaSlot.Subscribe(this);
            _pdaSlot.SetItem(ItemHolderFactory.Instance.CreateItemHolder(ItemBasePool.Instance.GetItem("player_pda"), 1, 1.0f));

            _paintRollerSlot = new ItemHolderSlot(null);
            _paintRollerSlot.Subscribe(this);
            _paintRollerSlot.SetItem(ItemHolderFactory.Instance.CreateItemHolder(ItemBasePool.Instance.GetItem("paint_roller_level_1"), 1, 1.0f));

            _puttyKnifeSlot = new ItemHolderSlot(null);
            _puttyKnifeSlot.Subscribe(this);
            _puttyKnifeSlot.SetItem(ItemHolderFactory.Instance.CreateItemHolder(ItemBasePool.Instance.GetItem("putty_knife"), 1, 1.0f));

            _vacuumCleanerSlot = new ItemHolderSlot(null);
            _vacuumCleanerSlot.Subscribe(this);
            _vacuumCleanerSlot.SetItem(ItemHolderFactory.Instance.CreateItemHolder(ItemBasePool.Instance.GetItem("vacuum_cleaner_level_1"), 1, 1.0f));

            InitializeMainData();
        }

        /// <summary>
        /// Creates the new instance of PlayerItemsEquipment by passed save model
        /// </summary>
        public PlayerItemsEquipment(PlayerItemsEquipmentSaveModel playerItemsEquipmentSaveModel)
        {
            // When loading, these four slots are rebuilt from their saved slot models, the same
            // four that GetSaveModel writes.
            _mopSlot = new ItemHolderSlot(playerItemsEquipmentSaveModel.MopSlotSaveModel);
            _mopSlot.Subscribe(this);
            _pdaSlot = new ItemHolderSlot(playerItemsEquipmentSaveModel.PdaSlotSaveModel);
            _pdaSlot.Subscribe(this);
            _paintRollerSlot = new ItemHolderSlot(playerItemsEquipmentSaveModel.PaintRollerSlotSaveModel);
            _paintRollerSlot.Subscribe(this);
            _puttyKnifeSlot = new ItemHolderSlot(playerItemsEquipmentSaveModel.PuttyKnifeSlotSlotSaveModel);
            _puttyKnifeSlot.Subscribe(this);

            // The vacuum cleaner has no field in the save model, so after a load it is recreated
            // with its default item, just as in a new game.
            _vacuumCleanerSlot = new ItemHolderSlot(null);
            _vacuumCleanerSlot.Subscribe(this);
            _vacuumCleanerSlot.SetItem(ItemHolderFactory.Instance.CreateItemHolder(ItemBasePool.Instance.GetItem("vacuum_cleaner_level_1"), 1, 1.0f));

            InitializeMainData();
        }

        /// <summary>
        /// Initializes the data between all constructors
        /// </summary>
        private void InitializeMainData()
        {
            // The shared slot starts empty, and the shop-item selection in ReceiveMessage is the
            // only place in this class that fills it.
            _sharedSlot = new ItemHolderSlot(null);
            _sharedSlot.Subscribe(this);

            // The sale terminal slot is not saved either, so both constructors give it a new
            // holder here.
            _saleTerminalSlot = new ItemHolderSlot(null);
            _saleTerminalSlot.Subscribe(this);
            _saleTerminalSlot.SetItem(ItemHolderFactory.Instance.CreateItemHolder(ItemBasePool.Instance.GetItem("sale_terminal"), 1, 1.0f));

            // Subscribing last means every slot field is already assigned when ReceiveMessage
            // handles the first inventory event.
            EventBus.Instance.Subscribe(Topic.InventoryEvents, this);
        }

        /// <summary>
        /// Returns the player items equipment save model
        /// </summary>
        public PlayerItemsEquipmentSaveModel GetSaveModel()
        {
            // The field names written here must match the ones the loading constructor reads; for
            // example, PuttyKnifeSlotSlotSaveModel is both written here and read back into
            // _puttyKnifeSlot.
            PlayerItemsEquipmentSaveModel playerItemsEquipmentSaveModel = new PlayerItemsEquipmentSaveModel();
            playerItemsEquipmentSaveModel.MopSlotSaveModel = _mopSlot.GetModel();
            playerItemsEquipmentSaveModel.PdaSlotSaveModel = _pdaSlot.GetModel();
            playerItemsEquipmentSaveModel.PaintRollerSlotSaveModel = _paintRollerSlot.GetModel();
            playerItemsEquipmentSaveModel.PuttyKnifeSlotSlotSaveModel  = _puttyKnifeSlot.GetModel();
            return playerItemsEquipmentSaveModel;
        }

        /// <summary>
        /// Sets the new message from model
        /// </summary>
        public void OnNewMessage(IModelViewEventBroadcaster model, string type, object body = null)
        {
        }

        /// <summary>
        /// Sets the new message from event bus
        /// </summary>
        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            // Messages on other topics are ignored, and so are inventory message names that no
            // case below lists.
            if (baseMessage.MessageType == Topic.InventoryEvents)
            {
                switch (baseMessage.MessageName)
                {
                    // Empty hands are published with a null slot instead of a slot object.
                    case "SelectEmptyHands":
                        SendSelectEvent(null);
                        break;
                    case "SelectMop":
                        SendSelectEvent(_mopSlot);
                        break;
                    case "SelectShopItem":
                        // The message's custom data is cast to ItemHolder and placed in the shared
                        // slot before publishing, so listeners get the slot already holding the
                        // chosen shop item. A body of any other type makes the cast throw
                        // InvalidCastException.
                        _sharedSlot.SetItem((ItemHolder) baseMessage.CustomData);
                        SendSelectEvent(_sharedSlot);
                        break;
                    case "SelectPda":
                        SendSelectEvent(_pdaSlot);
                        break;
                    case "SelectPaintRoller":
                        SendSelectEvent(_paintRollerSlot);
                        break;
                    case "SelectSaleTerminal":
                        SendSelectEvent(_saleTerminalSlot);
                        break;
                    case "SelectPuttyKnife":
                        SendSelectEvent(_puttyKnifeSlot);
                        break;
                    case "SelectVacuumCleaner":
                        SendSelectEvent(_vacuumCleanerSlot);
                        break;
                }
            }
        }

        /// <summary>
        /// Sends the selection message
        /// </summary>
        private void SendSelectEvent(ItemHolderSlot itemHolder)
        {
            // Every selection goes out under the same message name, PrimarySlot, with the chosen
            // slot as its data. Receivers therefore tell the choices apart by the slot object, not
            // by the message.
            EventBus.Instance.Publish(Topic.ItemSlotSelected,
                new BaseEventBusMessage(Topic.ItemSlotSelected, "PrimarySlot", itemHolder));
        }
    }
}
