/*
 * Reads construction_type_custom from the optional construction_custom_properties block.
 * Initialized shows whether the block existed; without it, the public ConstructionTypeName field
 * stays null.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using UnityEngine;


namespace GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement.ConcreteItemBaseProperties
{
    public class ItemPropertiesConstructionCustom
    {
        public ItemPropertiesConstructionCustom(JSONObject itemJson)
        {
            Initialized = false;

            if (itemJson.HasField("construction_custom_properties"))
            {
                var propertyJson = itemJson["construction_custom_properties"];

                ConstructionTypeName = MyJsonHelper.GetStringField(propertyJson, "construction_type_custom");

                Initialized = true;
            }
        }

        public string ConstructionTypeName;

        public bool Initialized { get; private set; }
    }
}
