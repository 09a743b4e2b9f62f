/*
 * Reads the base_building name from the optional construction_plan_properties block. When the
 * block is missing, Initialized is false and BaseBuilding stays null.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;


namespace GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement.ConcreteItemBaseProperties
{
    public class ItemPropertiesConstructionPlan
    {
        public ItemPropertiesConstructionPlan(JSONObject itemJson)
        {
            Initialized = false;

            if (itemJson.HasField("construction_plan_properties"))
            {
                var propertyJson = itemJson["construction_plan_properties"];

                BaseBuilding = MyJsonHelper.GetStringField(propertyJson, "base_building");

                Initialized = true;
            }
        }

        public string BaseBuilding { get; private set; }

        public bool Initialized { get; private set; }
    }
}
