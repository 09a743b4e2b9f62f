/*
 * Pairs a wall id with its surface state and converts both to and from a JSONObject under the
 * wall_unique_id and surface keys.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects
{
    public class WallSaveModel
    {
        public string UniqueId;
        /// <summary>
        /// Stays null when the loaded data has no surface key; GetSerializedJson calls into it, so
        /// it must be set before saving, as WallController.GetSaveModel does.
        /// </summary>
        public InteractiveSurfaceSaveModel InteractiveSurfaceSaveModel;

        public WallSaveModel(JSONObject data = null)
        {
            if (data != null)
            {
                UniqueId = MyJsonHelper.GetStringField(data, "wall_unique_id");

                if (data.HasField("surface"))
                {
                    this.InteractiveSurfaceSaveModel = new InteractiveSurfaceSaveModel(data["surface"]);
                }
            }
        }

        public JSONObject GetSerializedJson()
        {
            JSONObject data = new JSONObject();
            data.AddField("wall_unique_id", UniqueId);
            data.AddField("surface", InteractiveSurfaceSaveModel.GetSerializedJson());

            return data;
        }
    }
}
