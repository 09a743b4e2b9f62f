/*
 * Holds an icon name and a localized-title key for a player panel, read from the "icon" and
 * "localized_title" fields of a JSON object; a missing field becomes an empty string.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.InventoryManagement.PlayerInventoryUi
{
    public class PlayerCustomPanelDataModel
    {
        public string Icon;
        public string LocalizedTitle;

        public PlayerCustomPanelDataModel(JSONObject json)
        {
            Icon = json.GetStringField("icon", string.Empty);
            LocalizedTitle = json.GetStringField("localized_title", string.Empty);
        }
    }
}
