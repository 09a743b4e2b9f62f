/*
 * Holds a location's display data, the localized name read from its location_view_data JSON.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalMapPlaceManagement
{
    public class GameLocationViewData
    {
        public string LocalizedName { get; private set; }

        public GameLocationViewData(JSONObject dataJson)
        {
            LocalizedName = MyJsonHelper.GetStringField(dataJson, "localized_name");
        }
    }
}
