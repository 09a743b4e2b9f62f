/*
 * Save-data tree for inventories: a list of inventory models, each a list of slot models, each
 * wrapping one ItemHolderSaveModel. Every level can be built from live data or from JSON and
 * written back with GetSerializedJson in the shape the JSON constructors read. That shape is an
 * array of inventories, each an object with a Slots list, and each slot an object with a
 * PlacedItem field. BuildInventoryBase turns a loaded model back into an Inventory.
 */
using System.Collections.Generic;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemHolderManagement;

namespace GameLogicScripts.GameDataManagement.TemplateSystem.Items.InventoryManagement
{
    public class InventoryBaseListSaveModel
     {
         public List<InventorySaveModel> InventoryList = new List<InventorySaveModel>();

         public InventoryBaseListSaveModel(List<Inventory> inventoryBases)
         {
             foreach (var inventoryBase in inventoryBases)
             {
                 InventoryList.Add(inventoryBase.GetInventoryBaseSaveModel());
             }
         }

         /// <summary>
         /// Reads jsonObject.list, so the input should be the array written by GetSerializedJson;
         /// each element becomes one InventorySaveModel, in order.
         /// </summary>
         public InventoryBaseListSaveModel(JSONObject jsonObject)
         {
             foreach (var inventoryJson in jsonObject.list)
             {
                 InventoryList.Add(new InventorySaveModel(inventoryJson));
             }
         }

         public JSONObject GetSerializedJson()
         {
             JSONObject jsonObject = new JSONObject(JSONObject.Type.ARRAY);

             foreach (var inventorySaveModel in InventoryList)
             {
                 jsonObject.Add(inventorySaveModel.GetSerializedJson());
             }

             return jsonObject;
         }
     }

     public class InventorySaveModel
     {
         public List<InventorySlotSaveModel> Slots = new List<InventorySlotSaveModel>();

         public InventorySaveModel()
         {

         }

         public InventorySaveModel(JSONObject jsonObject)
         {
             // A missing or null Slots field gives a model with no slots, which BuildInventoryBase
             // turns into an inventory with no slots.
             if (jsonObject.HasField("Slots") && !jsonObject["Slots"].IsNull)
             {
                 foreach (var slotJson in jsonObject["Slots"].list)
                 {
                     Slots.Add(new InventorySlotSaveModel(slotJson));
                 }
             }
         }

         public Inventory BuildInventoryBase()
         {
             return new Inventory(this);
         }

         public JSONObject GetSerializedJson()
         {
             JSONObject jsonObject = new JSONObject();

             JSONObject slotsJson = new JSONObject();

             for (int i = 0; i < Slots.Count; i++)
             {
                 slotsJson.Add(Slots[i].GetSerializedJson());
             }

             jsonObject.AddField("Slots", slotsJson);

             return jsonObject;
         }
     }

     public class InventorySlotSaveModel
     {
         public ItemHolderSaveModel PlacedItemSaveModel;

         public InventorySlotSaveModel()
         {

         }
         
         public InventorySlotSaveModel(JSONObject modelJson)
         {
             // The negated test picks the empty default model when PlacedItem is missing or is the
             // string "empty" or "ItemHolderNull". Any other value, including a non-string object,
             // is parsed as an item holder.
             if (!(modelJson.HasField("PlacedItem") && (!modelJson["PlacedItem"].IsString || (modelJson["PlacedItem"].str != "empty" && modelJson["PlacedItem"].str != "ItemHolderNull"))))
             {
                 PlacedItemSaveModel = new ItemHolderSaveModel();
                 return;
             } 
             PlacedItemSaveModel = new ItemHolderSaveModel(modelJson["PlacedItem"]);
         }
         
         public JSONObject GetSerializedJson()
         {
             JSONObject jsonObject = new JSONObject();
             jsonObject.AddField("PlacedItem", PlacedItemSaveModel.GetSerializedJson());

             return jsonObject;
         }
     }
}
