/*
 * Holds an outside space's unique_id and its garbage models, and converts them to and from JSON.
 * Each entry of the optional garbage_save_models array is parsed by GarbageSaveModel. Null data
 * leaves UniqueId null and the list empty, and a missing array also leaves the list empty.
 * GetSerializedJson omits the array when there is no garbage, which matches how the reader treats
 * its absence.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive;

// ReSharper disable once CheckNamespace
namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects
{
    public class OutsideSpaceSaveModel
    {
        public string UniqueId;

        /// <summary>
        /// Readonly fixes the list instance, so OutsideSpaceController clears and refills it rather
        /// than replacing it.
        /// </summary>
        public readonly BetterList<GarbageSaveModel> GarbageSaveModels = new BetterList<GarbageSaveModel>();
        
        public OutsideSpaceSaveModel(JSONObject data = null)
        {
            GarbageSaveModels.Clear();
            if (data != null)
            {
                UniqueId = MyJsonHelper.GetStringField(data, "unique_id", string.Empty);
                if (data.HasField("garbage_save_models"))
                {
                    List<JSONObject> jsonArray = data["garbage_save_models"].list;
                    foreach (var garbageData in jsonArray)
                    {
                        GarbageSaveModels.Add(new GarbageSaveModel(garbageData));
                    }
                }
            }
        }

        public JSONObject GetSerializedJson()
        {
            var sourceJson = new JSONObject();
            sourceJson.AddField("unique_id", UniqueId);
            
            // size is used as the element count of the BetterList.
            var garbageSaveJsonCount = GarbageSaveModels.size;
            if (garbageSaveJsonCount > 0)
            {
                var garbageSaveArray = new JSONObject(JSONObject.Type.ARRAY);
                
                for (int i = 0; i < garbageSaveJsonCount; i++)
                {
                    garbageSaveArray.Add(GarbageSaveModels[i].GetSerializedJson());
                }
                
                sourceJson.AddField("garbage_save_models", garbageSaveArray);
            }
            
            return sourceJson;
        }
    }
}
