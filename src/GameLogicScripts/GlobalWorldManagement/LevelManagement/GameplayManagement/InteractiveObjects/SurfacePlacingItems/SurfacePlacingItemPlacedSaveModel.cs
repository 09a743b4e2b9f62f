/*
 * Holds one placed item's saved state and converts it to and from JSON. The item is stored by its
 * first name and looked up in ItemBasePool on load; position and rotation are Euler vectors.
 * Without JSON the constructor leaves every field at its default, so callers set Item themselves.
 */
using UnityEngine;

using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.SurfacePlacingItems
{
    public class SurfacePlacingItemPlacedSaveModel
    {
        #region Public members

        public ItemBase Item;
        public Vector3 Position;
        public Vector3 Rotation;
        public int PaintBucketRetriesLeft;

        #endregion

        public SurfacePlacingItemPlacedSaveModel(JSONObject saveData = null)
        {
            if (saveData != null)
            {
                Item = ItemBasePool.Instance.GetItem(MyJsonHelper.GetStringField(saveData, "item_name"));
                Position = MyJsonHelper.GetVector3Field(saveData, "position");
                Rotation = MyJsonHelper.GetVector3Field(saveData, "rotation");
                PaintBucketRetriesLeft = MyJsonHelper.GetIntField(saveData, "paint_bucket_retries_left");
            }
        }

        public virtual JSONObject GetSerializedJson()
        {
            JSONObject serializedSaveData = new JSONObject();

            // Item must be set here. Only Names[0] is written, and loading resolves that same
            // name.
            serializedSaveData.AddField("item_name", Item.Names[0]);

            MyJsonHelper.AddVector3(serializedSaveData, Position, "position");
            MyJsonHelper.AddVector3(serializedSaveData, Rotation, "rotation");
            serializedSaveData.AddField("paint_bucket_retries_left", PaintBucketRetriesLeft);

            return serializedSaveData;
        }
    }
}
