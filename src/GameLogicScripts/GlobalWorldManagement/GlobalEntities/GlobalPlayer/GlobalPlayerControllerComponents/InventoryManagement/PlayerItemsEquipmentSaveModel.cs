using GameLogicScripts.GameDataManagement.TemplateSystem.Items.InventoryManagement;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.InventoryManagement
{
    /// <summary>
    /// This class represents the PlayerItemsEquipment save data model which provide player items equipment data serialization/deserialization functionality
    /// </summary>
    public class PlayerItemsEquipmentSaveModel
    {
        /// <summary>
        /// The mop selected item slot save model
        /// </summary>
        public InventorySlotSaveModel MopSlotSaveModel;

        /// <summary>
        /// The PDA selected item slot save model
        /// </summary>
        public InventorySlotSaveModel PdaSlotSaveModel;

        /// <summary>
        /// The paint roller selected item slot save model
        /// </summary>
        public InventorySlotSaveModel PaintRollerSlotSaveModel;

        /// <summary>
        /// The putty knife selected item slot save model
        /// </summary>
        public InventorySlotSaveModel PuttyKnifeSlotSlotSaveModel;

        /// <summary>
        /// Creates an empty instance of PlayerItemsEquipmentSaveModel
        /// </summary>
        public PlayerItemsEquipmentSaveModel()
        {
        }

        /// <summary>
        /// Creates a new instance of PlayerItemsEquipmentSaveModel by passed serialized json string
        /// </summary>
        public PlayerItemsEquipmentSaveModel(JSONObject jsonObject)
        {
            // Each key must exist in the json. The keys must stay in step with the field names
            // written by GetSerializedJson below.
            MopSlotSaveModel = new InventorySlotSaveModel(jsonObject["MopSlot"]);
            PdaSlotSaveModel = new InventorySlotSaveModel(jsonObject["PdaSlot"]);
            PaintRollerSlotSaveModel = new InventorySlotSaveModel(jsonObject["PaintRollerSlot"]);
            PuttyKnifeSlotSlotSaveModel = new InventorySlotSaveModel(jsonObject["PuttyKnifeSlot"]);
        }

        /// <summary>
        /// Builds the player items equipment from this save model
        /// Returns the new PlayerItemsEquipment instance
        /// </summary>
        public PlayerItemsEquipment BuildPlayerItemsEquipment()
        {
            // The result reads this model's slot models directly, so edits made to this model
            // before the build carry into the equipment.
            return new PlayerItemsEquipment(this);
        }

        /// <summary>
        /// Gets the serialized PlayerItemsEquipmentSaveModel json data
        /// Returns the serialized PlayerItemsEquipmentSaveModel json data
        /// </summary>
        public JSONObject GetSerializedJson()
        {
            // Every slot model must be non-null here, or serialization throws. The parameterless
            // constructor leaves them all null until they are assigned.
            JSONObject jsonObject = new JSONObject();
            jsonObject.AddField("MopSlot", MopSlotSaveModel.GetSerializedJson());
            jsonObject.AddField("PdaSlot", PdaSlotSaveModel.GetSerializedJson());
            jsonObject.AddField("PaintRollerSlot", PaintRollerSlotSaveModel.GetSerializedJson());
            jsonObject.AddField("PuttyKnifeSlot", PuttyKnifeSlotSlotSaveModel.GetSerializedJson());
            return jsonObject;
        }
    }
}
