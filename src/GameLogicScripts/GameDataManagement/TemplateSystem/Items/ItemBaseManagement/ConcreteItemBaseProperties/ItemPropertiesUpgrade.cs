/*
 * Reads the optional upgrade_data block and resolves item_to_upgrade to an ItemBase through
 * ItemBasePool while this object is being built. The referenced item must already be in
 * ModelsData.AllItems at that moment. Otherwise ItemToUpgrade becomes ItemBaseNull and a warning
 * is logged.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;


namespace GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement.ConcreteItemBaseProperties
{
    public class ItemPropertiesUpgrade
    {
        public ItemPropertiesUpgrade(JSONObject itemJson)
        {
            Initialized = false;

            if (itemJson.HasField("upgrade_data"))
            {
                var propertyJson = itemJson["upgrade_data"];

                ItemToUpgrade =
                    ItemBasePool.Instance.GetItem(MyJsonHelper.GetStringField(propertyJson, "item_to_upgrade"));
                UpgradeLevel = MyJsonHelper.GetIntField(propertyJson, "upgrade_level");

                Initialized = true;
            }
        }

        public bool Initialized { get; private set; }
        public ItemBase ItemToUpgrade { get; private set; }
        public int UpgradeLevel { get; private set; }
    }
}
