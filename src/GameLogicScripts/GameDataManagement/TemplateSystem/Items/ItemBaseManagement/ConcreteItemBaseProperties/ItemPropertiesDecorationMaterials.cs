/*
 * Reads the material name from the optional decore_properties block. Without that block,
 * Initialized stays false and MaterialName stays null.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;


namespace GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement.ConcreteItemBaseProperties
{
    public class ItemPropertiesDecorationMaterials
    {
        public ItemPropertiesDecorationMaterials(JSONObject itemJson)
        {
            Initialized = false;

            if (itemJson.HasField("decore_properties"))
            {
                var propertyJson = itemJson["decore_properties"];

                MaterialName = MyJsonHelper.GetStringField(propertyJson, "material");

                Initialized = true;
            }
        }

        public string MaterialName { get; private set; }

        public bool Initialized { get; private set; }
    }
}
