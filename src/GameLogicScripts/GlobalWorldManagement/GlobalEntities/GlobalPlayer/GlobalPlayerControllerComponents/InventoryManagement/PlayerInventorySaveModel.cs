/*
 * Bundles the save models for the bag, the clothing equipment and the items equipment, and
 * converts them to and from one JSON object. Each part uses the same field name as its JSON key in
 * both directions.
 */
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.InventoryManagement;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.InventoryManagement
{
    public class PlayerInventorySaveModel
    {
        public InventorySaveModel BagInventorySaveModel;
        public PlayerClothingEquipmentSaveModel ClothingEquipmentSaveModel;
        public PlayerItemsEquipmentSaveModel ItemsEquipmentSaveModel;

        /// <summary>
        /// Leaves all three parts null; callers fill them, as PlayerInventory.GetModel does.
        /// </summary>
        public PlayerInventorySaveModel()
        {
        }
        
        public PlayerInventorySaveModel(JSONObject jsonObj)
        {
            // A null JSON object leaves all three parts null, and restoring from such a model
            // would pass null save models on to PlayerInventory.
            if(jsonObj == null)
                return;
            
            BagInventorySaveModel = new InventorySaveModel(jsonObj["BagInventorySaveModel"]);
            ClothingEquipmentSaveModel = new PlayerClothingEquipmentSaveModel(jsonObj["ClothingEquipmentSaveModel"]);
            ItemsEquipmentSaveModel = new PlayerItemsEquipmentSaveModel(jsonObj["ItemsEquipmentSaveModel"]);
        }

        /// <summary>
        /// All three parts must be non-null, because each one's serializer is called directly.
        /// </summary>
        public JSONObject GetSerializedJson()
        {
            JSONObject jsonObj = new JSONObject();
            jsonObj.AddField("BagInventorySaveModel", BagInventorySaveModel.GetSerializedJson());
            jsonObj.AddField("ClothingEquipmentSaveModel", ClothingEquipmentSaveModel.GetSerializedJson());
            jsonObj.AddField("ItemsEquipmentSaveModel", ItemsEquipmentSaveModel.GetSerializedJson());

            return jsonObj;
        }
    }
}
