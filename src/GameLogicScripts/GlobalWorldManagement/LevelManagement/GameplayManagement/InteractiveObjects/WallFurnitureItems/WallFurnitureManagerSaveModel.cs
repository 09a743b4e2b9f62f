/*
 * Converts the wall furniture list to and from JSON. The manager model holds an array under
 * wall_furniture_item_save_models, and each entry stores the item name, position and rotation of
 * one placed piece.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using UnityEngine;
namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WallFurnitureItems
{
    public class WallFurnitureManagerSaveModel
    {
        /// <summary>
        /// Entries are the controllers' own save models, so each controller updates its entry in
        /// place.
        /// </summary>
        public readonly BetterList<WallFurniturePlacedSaveModel> SaveModels = new BetterList<WallFurniturePlacedSaveModel>();

        public WallFurnitureManagerSaveModel(JSONObject saveData = null)
        {
            SaveModels.Clear();
            // A null object or a missing field yields an empty list, matching what
            // GetSerializedJson writes when there are no pieces.
            if (saveData != null && saveData.HasField("wall_furniture_item_save_models"))
            {
                var list = saveData["wall_furniture_item_save_models"].list;
                foreach (var item in list)
                {
                    SaveModels.Add(new WallFurniturePlacedSaveModel(item));
                }
            }
        }

        public JSONObject GetSerializedJson()
        {
            JSONObject result = new JSONObject();

            // With no pieces the field is omitted and an empty object is written.
            if (SaveModels.size > 0)
            {
                var list = new JSONObject(JSONObject.Type.ARRAY);
                for (var i = 0; i < SaveModels.size; i++)
                {
                    list.Add(SaveModels[i].GetSerializedJson());
                }
                
                result.AddField("wall_furniture_item_save_models", list);
            }

            return result;
        }
    }

    public class WallFurniturePlacedSaveModel
    {
        public ItemBase Item;
        public Vector3 Position;
        public Vector3 Rotation;

        public WallFurniturePlacedSaveModel(JSONObject saveData = null)
        {
            if (saveData != null)
            {
                // The item is looked up by name in the item pool; a missing name is passed as an
                // empty string.
                Item = ItemBasePool.Instance.GetItem(MyJsonHelper.GetStringField(saveData, "item_name", string.Empty));
                Position = MyJsonHelper.GetVector3Field(saveData, "position");
                Rotation = MyJsonHelper.GetVector3Field(saveData, "rotation");
            }
        }

        public JSONObject GetSerializedJson()
        {
            var jWallFurniture = new JSONObject();

            // Item must be set, and only its first name is written.
            jWallFurniture.AddField("item_name", Item.Names[0]);
            MyJsonHelper.AddVector3(jWallFurniture, Position, "position");
            MyJsonHelper.AddVector3(jWallFurniture, Rotation, "rotation");
            
            return jWallFurniture;
        }
    }
}
