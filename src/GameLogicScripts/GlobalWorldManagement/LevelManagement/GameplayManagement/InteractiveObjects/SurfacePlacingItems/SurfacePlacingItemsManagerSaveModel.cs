/*
 * Wraps the list of placed-item save models in one JSON array field. An empty list writes no
 * field, and JSON without that field reads back as an empty list, so an empty save loads as an
 * empty save. Each array element goes to the per-item model, which resolves its item by name.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.SurfacePlacingItems
{
    public class SurfacePlacingItemsManagerSaveModel
    {
        #region Public members

        public readonly BetterList<SurfacePlacingItemPlacedSaveModel> SaveModels = new BetterList<SurfacePlacingItemPlacedSaveModel>();
        
        #endregion

        public SurfacePlacingItemsManagerSaveModel(JSONObject saveData = null)
        {
            SaveModels.Clear();

            if (saveData != null)
            {
                if (saveData.HasField("surface_placing_item_save_models"))
                {
                    var list = saveData["surface_placing_item_save_models"].list;

                    foreach (var item in list)
                    {
                        SaveModels.Add(new SurfacePlacingItemPlacedSaveModel(item));
                    }
                }
            }
        }

        public JSONObject GetSerializedJson()
        {
            var serializedSaveData = new JSONObject();

            var count = SaveModels.size;
            // When there are no items, the output is an empty JSON object.
            if (count > 0)
            {
                var list = new JSONObject(JSONObject.Type.ARRAY);

                for (int i = 0; i < count; i++)
                {
                    list.Add(SaveModels[i].GetSerializedJson());
                }

                serializedSaveData.AddField("surface_placing_item_save_models", list);
            }

            return serializedSaveData;
        }
    }
}
