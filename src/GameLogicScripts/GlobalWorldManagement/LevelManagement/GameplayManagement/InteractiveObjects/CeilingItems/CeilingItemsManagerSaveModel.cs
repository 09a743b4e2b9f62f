/*
 * Holds the placed-item save models for CeilingItemsManager and converts them to and from JSON
 * under the ceiling_item_save_models key.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.CeilingItems
{
    public class CeilingItemsManagerSaveModel
    {
        public readonly BetterList<CeilingItemPlacedSaveModel> SaveModels = new BetterList<CeilingItemPlacedSaveModel>();

        /// <summary>
        /// Null data or a missing key gives an empty list; each array element becomes one
        /// CeilingItemPlacedSaveModel, in the same order.
        /// </summary>
        public CeilingItemsManagerSaveModel(JSONObject saveData = null)
        {
            SaveModels.Clear();
            
            if (saveData != null)
            {
                if (saveData.HasField("ceiling_item_save_models"))
                {
                    var saveModelsData = saveData["ceiling_item_save_models"].list;

                    foreach (var saveModelData in saveModelsData)
                    {
                        SaveModels.Add(new CeilingItemPlacedSaveModel(saveModelData));
                    }
                }
            }
        }
        
        public JSONObject GetSerializedJson()
        {
            JSONObject data = new JSONObject();
            
            int modelsCount = SaveModels.size;
            // An empty list writes no key, giving an empty object that the constructor reads back
            // as an empty list.
            if (modelsCount > 0)
            {
                JSONObject saveModelsData = new JSONObject(JSONObject.Type.ARRAY);
                for (int i = 0; i < modelsCount; i++)
                {
                    saveModelsData.Add(SaveModels[i].GetSerializedJson());
                }
                
                data.AddField("ceiling_item_save_models", saveModelsData);
            }

            return data;
        }
    }
}
