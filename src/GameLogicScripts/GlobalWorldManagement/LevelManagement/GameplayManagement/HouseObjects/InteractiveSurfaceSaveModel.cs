/*
 * Holds the single item applied to a surface and converts it to and from JSON under the key
 * current_item. Null data yields ItemBaseNull; writing stores the item's first name, which the
 * loader looks up again in ItemBasePool.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;

// ReSharper disable once CheckNamespace
namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects
{
    public class InteractiveSurfaceSaveModel
    {
        public ItemBase AppliedItem;

        public InteractiveSurfaceSaveModel(JSONObject data = null)
        {
            AppliedItem = data == null
                ? ItemBase.ItemBaseNull
                : ItemBasePool.Instance.GetItem(MyJsonHelper.GetStringField(data, "current_item", string.Empty));
        }
        
        public JSONObject GetSerializedJson()
        {
            var sourceJson = new JSONObject();
            sourceJson.AddField("current_item", AppliedItem.Names[0]);
            return sourceJson;
        }
    }
}
