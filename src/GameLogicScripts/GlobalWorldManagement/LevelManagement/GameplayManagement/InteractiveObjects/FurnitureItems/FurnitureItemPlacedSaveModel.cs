/*
 * Holds one placed item, found by name, together with its world position and rotation. It converts
 * them to and from JSON under the keys item_name, position and rotation.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.FurnitureItems
{
    public class FurnitureItemPlacedSaveModel
    {
        public ItemBase Item;
        public Vector3 Position;
        public Vector3 Rotation;

        public FurnitureItemPlacedSaveModel(JSONObject saveData = null)
        {
            // With no data the item stays null and both vectors stay zero, for the caller to fill.
            if (saveData != null)
            {
                Item = ItemBasePool.Instance.GetItem(MyJsonHelper.GetStringField(saveData, "item_name", string.Empty));
                Position = MyJsonHelper.GetVector3Field(saveData, "position");
                Rotation = MyJsonHelper.GetVector3Field(saveData, "rotation");
            }
        }

        public JSONObject GetSerializedJson()
        {
            JSONObject resObject = new JSONObject();
            // Only the first name is written, so loading depends on the pool resolving that name.
            resObject.AddField("item_name", Item.Names[0]);
            MyJsonHelper.AddVector3(resObject, Position, "position");
            MyJsonHelper.AddVector3(resObject, Rotation, "rotation");
            return resObject;
        }
    }
}
