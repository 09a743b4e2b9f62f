/*
 * Saves a list of item references as a JSON array of objects, each holding one ItemName field. The
 * list is built from names or from existing save models and read back with the JSON constructor.
 */
using System.Collections.Generic;


namespace GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement
{
    public class ListItemBaseSaveModel
    {
        public List<ItemBaseSaveModel> Items = new List<ItemBaseSaveModel>();

        public ListItemBaseSaveModel(List<string> items)
        {
            foreach (var itemName in items)
            {
                Items.Add(new ItemBaseSaveModel(itemName));
            }
        }

        public ListItemBaseSaveModel(JSONObject jsonObject)
        {
            // Expects an array; each element goes through ItemBaseSaveModel's JSON constructor,
            // the reverse of GetSerializedJson below.
            foreach (JSONObject itemsJson in jsonObject.list)
            {
                Items.Add(new ItemBaseSaveModel(itemsJson));
            }
        }

        /// <summary>
        /// Both AddItems overloads append in order and keep duplicates. This one adds the given
        /// model objects themselves, not copies.
        /// </summary>
        public void AddItems(List<ItemBaseSaveModel> itemsToAdd)
        {
            Items.AddRange(itemsToAdd);
        }

        public void AddItems(List<string> itemsNames)
        {
            foreach (var itemName in itemsNames)
            {
                Items.Add(new ItemBaseSaveModel(itemName));
            }
        }

        public JSONObject GetSerializedJson()
        {
            var newJson = new JSONObject(JSONObject.Type.ARRAY);

            foreach (var itemJon in Items)
            {
                newJson.Add(itemJon.GetSerializedJson());
            }

            return newJson;
        }
    }
}
