/*
 * Reads the common fields of an item template from the item's top-level JSON object, with a fixed
 * default for each optional key. It also maps the item_category string to the ItemCategory enum.
 * Prices are held in LockedInt wrappers. DefaultSpawnPrefab is a constant and is not read from the
 * JSON.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;


namespace GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement.ConcreteItemBaseProperties
{
    public class ItemPropertiesBase : ItemProperties
    {
        public ItemPropertiesBase(JSONObject itemJson)
        {
            // Keys read without a third argument fall back to whatever MyJsonHelper returns for a
            // missing key. The other keys use the default written here, such as "common" for type
            // and description.
            LocalizedName = MyJsonHelper.GetStringField(itemJson, "localized_name");
            LocalizedType = MyJsonHelper.GetStringField(itemJson, "localized_type", "common");
            LocalizedDescription = MyJsonHelper.GetStringField(itemJson, "localized_description", "common");
            Icon = MyJsonHelper.GetStringField(itemJson, "icon");
            CategoryIcon = MyJsonHelper.GetStringField(itemJson, "category_icon");

            // Not read from JSON: every item built here gets this same prefab name.
            DefaultSpawnPrefab = "default_world_item_prefab";

            var itemCategoryName = MyJsonHelper.GetStringField(itemJson, "item_category");
            // The raw string is converted here, so an unknown category is stored as None rather
            // than failing.
            ItemCategory = ItemCategoryFromString(itemCategoryName);
            ItemsInPackage = MyJsonHelper.GetDictStringInt(itemJson, "items_in_package");

            DamagePoints = MyJsonHelper.GetFloatField(itemJson, "damage_points", 0f);

            // Each LockedInt is created empty and then given its JSON value, or 0 when the key is
            // missing.
            ShopPrice = new LockedInt();
            ShopPrice.Value = MyJsonHelper.GetIntField(itemJson, "shop_price", 0);
            SoftCurrencyPrice = new LockedInt();
            SoftCurrencyPrice.Value = MyJsonHelper.GetIntField(itemJson, "soft_currency_price", 0);
            // Null, not an empty string, when the item names no controller type.
            ItemControllerType = MyJsonHelper.GetStringField(itemJson, "item_controller_type", null);
            ComfortCoefficient = MyJsonHelper.GetFloatField(itemJson, "comfort", 0f);
            IsStackable = MyJsonHelper.GetBoolField(itemJson, "is_stackable", false);
            IsUsedUnderwater = MyJsonHelper.GetBoolField(itemJson, "is_used_underwater", false);
            // When the JSON omits them, an item holds 1 per slot and is not stackable.
            MaxInSlot = MyJsonHelper.GetIntField(itemJson, "max_in_slot", 1);
            HaveInventory = MyJsonHelper.GetBoolField(itemJson, "have_inventory", false);
            // Defaults to an empty string, unlike the icon and name keys above, which have no
            // explicit default.
            StorageTemplateName = MyJsonHelper.GetStringField(itemJson, "storage_prefab_name", "");
            // Is -1 when the key is absent.
            MaxCountOnScene = MyJsonHelper.GetIntField(itemJson, "max_count_on_scene", -1);
        }

        public string LocalizedName { get; private set; }
        public string LocalizedType { get; private set; }
        public string LocalizedDescription { get; private set; }
        public string Icon { get; private set; }
        public string CategoryIcon { get; private set; }

        public string DefaultSpawnPrefab { get; private set; }

        public ItemCategory ItemCategory { get; private set; }
        public Dictionary<string, int> ItemsInPackage { get; private set; }
        public float DamagePoints { get; private set; }
        public LockedInt ShopPrice { get; private set; }
        public LockedInt SoftCurrencyPrice { get; private set; }
        public string ItemControllerType { get; private set; }
        public float ComfortCoefficient { get; private set; }
        public bool IsStackable { get; private set; }
        public int MaxInSlot { get; private set; }
        public bool IsUsedUnderwater { get; private set; }

        public bool HaveInventory { get; private set; }

        public string StorageTemplateName { get; private set; }
        public int MaxCountOnScene { get; private set; }

        #region Helpers

        /// <summary>
        /// Exact, case-sensitive matching: "usable" gives Usable, while "Usable", "tool", null and
        /// "" all give None. The method therefore never throws on bad input.
        /// </summary>
        public static ItemCategory ItemCategoryFromString(string itemCategoryName)
        {
            if (string.IsNullOrEmpty(itemCategoryName) || itemCategoryName == "none")
            {
                return ItemCategory.None;
            }
            else if (itemCategoryName == "equipable")
            {
                return ItemCategory.Equipable;
            }
            else if (itemCategoryName == "usable")
            {
                return ItemCategory.Usable;
            }
            else if (itemCategoryName == "construction")
            {
                return ItemCategory.Construction;
            }
            else if (itemCategoryName == "groundplaced")
            {
                return ItemCategory.GroundPlaced;
            }
            else
            {
                return ItemCategory.None;
            }
        }

        public static bool IsExistInJson(JSONObject jsonObj)
        {
            return true;
        }

        #endregion
    }
}
