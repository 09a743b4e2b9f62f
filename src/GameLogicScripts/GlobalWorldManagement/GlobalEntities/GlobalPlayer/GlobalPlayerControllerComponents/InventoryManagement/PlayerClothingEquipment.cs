/*
 * Holds the player's four clothing slots and relays their changes. The equipment subscribes to
 * every slot, and when a slot reports OnItemChange it republishes that as a single
 * OnEquipmentChange to its own subscribers, without saying which slot changed. It can be built
 * empty or from a save model. PlayerClothingEquipmentSaveModel carries the four slot models to and
 * from JSON under fixed keys, so a round trip runs GetSaveModel, GetSerializedJson, the JSON
 * constructor and then BuildPlayerClothingEquipment.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.ModelViewEvent;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.InventoryManagement;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.InventoryManagement
{
    public class PlayerClothingEquipment : IModelViewEventBroadcaster , IModelViewSubscriber
    {
        private ItemHolderSlot _hatSlot;
        private ItemHolderSlot _vestSlot;
        private ItemHolderSlot _pantsSlot;
        private ItemHolderSlot _bootsSlot;
        private ModelViewEventBroadcaster _eventBroadcaster;

        public PlayerClothingEquipment()
        {
            _hatSlot = new ItemHolderSlot();
            _vestSlot = new ItemHolderSlot();
            _pantsSlot = new ItemHolderSlot();
            _bootsSlot = new ItemHolderSlot();

            // Both constructors end in OnCreated, so the wiring is the same whichever way the
            // equipment is built.
            OnCreated();
        }

        public PlayerClothingEquipment(PlayerClothingEquipmentSaveModel playerClothingEquipmentSaveModel)
        {
            _hatSlot = new ItemHolderSlot(playerClothingEquipmentSaveModel.HatSlotSaveModel);
            _vestSlot = new ItemHolderSlot(playerClothingEquipmentSaveModel.VestSlotSaveModel);
            _pantsSlot = new ItemHolderSlot(playerClothingEquipmentSaveModel.PantsSlotSaveModel);
            _bootsSlot = new ItemHolderSlot(playerClothingEquipmentSaveModel.BootsSlotSaveModel);

            OnCreated();
        }

        private void OnCreated()
        {
            // The slots are created before this point, which the Subscribe calls on each of them
            // need.
            _eventBroadcaster = new ModelViewEventBroadcaster();

            _hatSlot.Subscribe(this);
            _vestSlot.Subscribe(this);
            _pantsSlot.Subscribe(this);
            _bootsSlot.Subscribe(this);
        }

        public PlayerClothingEquipmentSaveModel GetSaveModel()
        {
            PlayerClothingEquipmentSaveModel result = new PlayerClothingEquipmentSaveModel();
            result.HatSlotSaveModel = _hatSlot.GetModel();
            result.VestSlotSaveModel = _vestSlot.GetModel();
            result.PantsSlotSaveModel = _pantsSlot.GetModel();
            result.BootsSlotSaveModel = _bootsSlot.GetModel();

            return result;
        }

        public ItemHolderSlot GetHatSlot()
        {
            return _hatSlot;
        }

        public ItemHolderSlot GetVestSlot()
        {
            return _vestSlot;
        }

        public ItemHolderSlot GetPantsSlot()
        {
            return _pantsSlot;
        }

        public ItemHolderSlot GetBootsSlot()
        {
            return _bootsSlot;
        }

        #region GAME_EVENTS_PASSING

        public void Subscribe(IModelViewSubscriber subscriber)
        {
            _eventBroadcaster.Subscribe(subscriber);
        }

        public void Unsubscribe(IModelViewSubscriber subscriber)
        {
            _eventBroadcaster.Unsubscribe(subscriber);
        }

        /// <summary>
        /// The mainBroadcaster argument is ignored, and every event goes out with this equipment as
        /// its source.
        /// </summary>
        public void Publish(string type, object body = null, IModelViewEventBroadcaster mainBroadcaster = null)
        {
            _eventBroadcaster.Publish(type, body, this);
        }

        public void OnNewMessage(IModelViewEventBroadcaster model, string type, object body = null)
        {
            // Any other message type from the slots is dropped.
            if (type == "OnItemChange")
            {
                Publish("OnEquipmentChange");
            }
        }

        #endregion
    }
    
    public class PlayerClothingEquipmentSaveModel
    {
        public InventorySlotSaveModel HatSlotSaveModel;
        public InventorySlotSaveModel VestSlotSaveModel;
        public InventorySlotSaveModel PantsSlotSaveModel;
        public InventorySlotSaveModel BootsSlotSaveModel;

        public PlayerClothingEquipmentSaveModel()
        {
        }

        /// <summary>
        /// Each slot reads its own key, and GetSerializedJson writes the same four keys.
        /// </summary>
        public PlayerClothingEquipmentSaveModel(JSONObject jsonObject)
        {
            HatSlotSaveModel = new InventorySlotSaveModel(jsonObject["HatSlot"]);
            VestSlotSaveModel = new InventorySlotSaveModel(jsonObject["VestSlot"]);
            PantsSlotSaveModel = new InventorySlotSaveModel(jsonObject["PantsSlot"]);
            BootsSlotSaveModel = new InventorySlotSaveModel(jsonObject["BootsSlot"]);
        }

        public PlayerClothingEquipment BuildPlayerClothingEquipment()
        {
            return new PlayerClothingEquipment(this);
        }

        /// <summary>
        /// All four slot models must be set, as GetSaveModel does, because each is serialized
        /// without a null check.
        /// </summary>
        public JSONObject GetSerializedJson()
        {
            JSONObject result = new JSONObject();
            result.AddField("HatSlot", HatSlotSaveModel.GetSerializedJson());
            result.AddField("VestSlot", VestSlotSaveModel.GetSerializedJson());
            result.AddField("PantsSlot", PantsSlotSaveModel.GetSerializedJson());
            result.AddField("BootsSlot", BootsSlotSaveModel.GetSerializedJson());
            return result;
        }
    }
}
