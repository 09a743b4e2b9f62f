/*
 * Stores a placed ceiling item's item reference, position and Euler rotation, reading them from
 * and writing them to JSON.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.CeilingItems
{
    public class CeilingItemPlacedSaveModel
    {
        public ItemBase Item;
        public Vector3 Position;
        public Vector3 Rotation;
        
        public CeilingItemPlacedSaveModel(JSONObject saveData = null)
        {
            if (saveData != null)
            {
                // The item is looked up by name in ItemBasePool and written back under its first
                // name, Names[0], so loading depends on the pool knowing that name.
                Item = ItemBasePool.Instance.GetItem(MyJsonHelper.GetStringField(saveData, "item_name"));
                Position = MyJsonHelper.GetVector3Field(saveData, "position");
                Rotation = MyJsonHelper.GetVector3Field(saveData, "rotation");
            }
        }

        public JSONObject GetSerializedJson()
        {
            JSONObject json = new JSONObject();
            json.AddField("item_name", Item.Names[0]);
            MyJsonHelper.AddVector3(json, Position, "position");
            MyJsonHelper.AddVector3(json, Rotation, "rotation");
            
            return json;
        }
    }
}
