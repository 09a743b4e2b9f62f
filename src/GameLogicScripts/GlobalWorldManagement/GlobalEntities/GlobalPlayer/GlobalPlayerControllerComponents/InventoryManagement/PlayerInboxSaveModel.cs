/*
 * Wraps the inbox inventory's save model and converts it to and from a JSON object under the
 * single key "InboxInventory".
 */
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.InventoryManagement;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.InventoryManagement
{
    public class PlayerInboxSaveModel
    {
        public InventorySaveModel InboxInventorySaveModel;
        
        /// <summary>
        /// Leaves InboxInventorySaveModel null, which PlayerInboxController reads as having no
        /// save.
        /// </summary>
        public PlayerInboxSaveModel()
        {
            
        }
        
        public PlayerInboxSaveModel(JSONObject inboxSaveModelJson)
        {
            InboxInventorySaveModel = new InventorySaveModel(inboxSaveModelJson["InboxInventory"]);
        }

        /// <summary>
        /// InboxInventorySaveModel must be set before this is called, because its own serializer is
        /// invoked directly.
        /// </summary>
        public JSONObject GetSerializedJson()
        {
            JSONObject inventorySave = new JSONObject();
            inventorySave["InboxInventory"] = InboxInventorySaveModel.GetSerializedJson();
            return inventorySave;
        }
    }
}
