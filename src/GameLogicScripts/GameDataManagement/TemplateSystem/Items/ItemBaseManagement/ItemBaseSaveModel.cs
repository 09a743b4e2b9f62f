/*
 * Saves a reference to an item template by name only, as a JSON object with a single ItemName
 * field; the JSON constructor reads back what GetSerializedJson writes.
 */
namespace GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement
{
    public class ItemBaseSaveModel
    {
        public string ItemName;

        public ItemBaseSaveModel(JSONObject jsonObject)
        {
            ItemName = jsonObject.GetField("ItemName").str;
        }

        public ItemBaseSaveModel(string itemName)
        {
            ItemName = itemName;
        }

        public JSONObject GetSerializedJson()
        {
            var newJson = new JSONObject();
            newJson.AddField("ItemName", ItemName);
            return newJson;
        }
    }
}
