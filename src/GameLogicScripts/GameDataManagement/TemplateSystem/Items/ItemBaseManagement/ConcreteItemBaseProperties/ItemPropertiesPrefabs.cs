/*
 * Reads the prefab, in-hand prefab and template prefab names from the optional prefabs_properties
 * block. Initialized is true only when that block exists; otherwise all three names stay null.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;


namespace GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement.ConcreteItemBaseProperties
{
    public class ItemPropertiesPrefabs
    {
        public ItemPropertiesPrefabs(JSONObject itemJson)
        {
            Initialized = false;

            if (itemJson.HasField("prefabs_properties"))
            {
                var propertyJson = itemJson["prefabs_properties"];
                
                Prefab = MyJsonHelper.GetStringField(propertyJson, "prefab");
                InHandPrefab = MyJsonHelper.GetStringField(propertyJson, "in_hand_prefab");
                TemplatePrefab = MyJsonHelper.GetStringField(propertyJson, "template_prefab");

                Initialized = true;
            }
        }

        public string Prefab { get; private set; }
        public string InHandPrefab { get; private set; }
        public string TemplatePrefab { get; private set; }

        public bool Initialized { get; private set; }
    }
}
