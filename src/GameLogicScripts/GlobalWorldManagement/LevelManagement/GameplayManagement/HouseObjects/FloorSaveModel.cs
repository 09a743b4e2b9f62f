/*
 * Save data for one floor, read from and written to a JSONObject under floor_unique_id and
 * surface.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects
{
    public class FloorSaveModel
    {
        public string UniqueId;
        public InteractiveSurfaceSaveModel InteractiveSurfaceSaveModel;

        /// <summary>
        /// Null input gives an empty model; without a surface field, InteractiveSurfaceSaveModel
        /// stays null.
        /// </summary>
        public FloorSaveModel(JSONObject data = null)
        {
            if (data != null)
            {
                UniqueId = data.GetStringField("floor_unique_id");
                if (data.HasField("surface"))
                {
                    InteractiveSurfaceSaveModel = new InteractiveSurfaceSaveModel(data["surface"]);
                }
            }
        }

        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();
            json.AddField("floor_unique_id", UniqueId);
            // Requires InteractiveSurfaceSaveModel to be set; FloorController.GetSaveModel fills
            // it before returning the model.
            json.AddField("surface", InteractiveSurfaceSaveModel.GetSerializedJson());
            return json;
        }
    }
}
