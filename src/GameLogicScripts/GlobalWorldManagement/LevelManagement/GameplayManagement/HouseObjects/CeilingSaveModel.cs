/*
 * Save data for one ceiling, holding its unique id and its surface state, read from and written to
 * a JSONObject under ceiling_unique_id and surface.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects
{
    public class CeilingSaveModel
    {
        public string UniqueId;
        public InteractiveSurfaceSaveModel InteractiveSurfaceSaveModel;
        
        /// <summary>
        /// Null input gives an empty model; a missing surface field leaves
        /// InteractiveSurfaceSaveModel null.
        /// </summary>
        public CeilingSaveModel(JSONObject data = null)
        {
            if (data != null)
            {
                UniqueId = data.GetStringField("ceiling_unique_id");
                if (data.HasField("surface"))
                {
                    InteractiveSurfaceSaveModel = new InteractiveSurfaceSaveModel(data["surface"]);
                }
            }
        }

        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();
            json.AddField("ceiling_unique_id", UniqueId);
            // InteractiveSurfaceSaveModel must be set first; CeilingController.GetSaveModel fills
            // it before returning the model.
            json.AddField("surface", InteractiveSurfaceSaveModel.GetSerializedJson());
            return json;
        }
    }
}
