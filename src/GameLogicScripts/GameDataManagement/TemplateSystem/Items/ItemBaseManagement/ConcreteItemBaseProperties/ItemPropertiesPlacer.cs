/*
 * Reads the placer type and the default place time from the optional placer_properties block.
 * Without the block, Initialized is false, PlacerType is null and PlaceTime is 0.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;


namespace GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement.ConcreteItemBaseProperties
{
    public class ItemPropertiesPlacer
    {
        public ItemPropertiesPlacer(JSONObject itemJson)
        {
            Initialized = false;

            if (itemJson.HasField("placer_properties"))
            {
                var propertyJson = itemJson["placer_properties"];

                PlacerType = MyJsonHelper.GetStringField(propertyJson, "placer_type");
                PlaceTime = MyJsonHelper.GetFloatField(propertyJson, "default_place_time");

                Initialized = true;
            }
        }

        public string PlacerType { get; private set; }
        public float PlaceTime { get; private set; }

        public bool Initialized { get; private set; }
    }
}
