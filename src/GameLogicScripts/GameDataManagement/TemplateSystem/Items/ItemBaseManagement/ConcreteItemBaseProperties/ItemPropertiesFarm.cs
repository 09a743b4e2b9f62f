/*
 * Reads base_plant straight from the item's top-level JSON, with no sub-block and no Initialized
 * flag; a missing key gives an empty string.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;


namespace GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement.ConcreteItemBaseProperties
{
    public class ItemPropertiesFarm
    {
        public ItemPropertiesFarm(JSONObject itemJson)
        {
            BasePlant = MyJsonHelper.GetStringField(itemJson, "base_plant", "");
        }

        public string BasePlant { get; private set; }
    }
}
