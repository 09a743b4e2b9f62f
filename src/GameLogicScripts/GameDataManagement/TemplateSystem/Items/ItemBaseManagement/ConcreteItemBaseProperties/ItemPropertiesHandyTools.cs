/*
 * Reads interaction_coefficient from the optional handy_tool_properties block. When the block is
 * absent, Initialized is false and the coefficient stays 0.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;


namespace GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement.ConcreteItemBaseProperties
{
    public class ItemPropertiesHandyTools
    {
        public ItemPropertiesHandyTools(JSONObject itemJson)
        {
            Initialized = false;

            if (itemJson.HasField("handy_tool_properties"))
            {
                var propertyJson = itemJson["handy_tool_properties"];

                InteractionCoefficient = MyJsonHelper.GetFloatField(propertyJson, "interaction_coefficient");

                Initialized = true;
            }
        }

        public float InteractionCoefficient { get; private set; }

        public bool Initialized { get; private set; }
    }
}
