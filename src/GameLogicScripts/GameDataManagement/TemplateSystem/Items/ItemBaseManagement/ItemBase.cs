/*
 * Builds an item template from its JSON definition: a list of names plus one property object per
 * group, each built from the same top-level JSON object. It also keeps a lookup by type for
 * GetItemProperty. A group whose JSON block is missing is still created, with Initialized false,
 * so these properties are never null on a JSON-built item. The first entry of Names is what Equals
 * compares.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement.ConcreteItemBaseProperties;


namespace GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement
{
    using System;
    using System.Collections.Generic;
    using System.Linq;


    public class ItemBase : TemplateBase
    {
        /// <summary>
        /// Leaves Names and every property group null; ItemBaseNull fills in its own Names.
        /// </summary>
        public ItemBase()
        {
        }

        public ItemBase(JSONObject jsonObj)
        {
            Names = MyJsonHelper.GetListStringField(jsonObj, "names");

            BaseProperties = new ItemPropertiesBase(jsonObj);

            PrefabsProperties = new ItemPropertiesPrefabs(jsonObj);

            SurfaceProperties = new ItemPropertiesSurface(jsonObj);

            // This group resolves another item through ItemBasePool, so the order in which items
            // are loaded matters for upgrades.
            UpgradeProperties = new ItemPropertiesUpgrade(jsonObj);

            DecorationMaterialsProperties = new ItemPropertiesDecorationMaterials(jsonObj);

            HandyToolsProperties = new ItemPropertiesHandyTools(jsonObj);

            PlacerProperties = new ItemPropertiesPlacer(jsonObj);

            InitializeProperties(jsonObj);
        }

        private Dictionary<Type, ItemProperties> _properties = new Dictionary<Type, ItemProperties>();

        public static ItemBaseNull ItemBaseNull = new ItemBaseNull();
        public static string TemplateType = "ItemBase";

        public List<string> Names { get; protected set; }

        public ItemPropertiesBase BaseProperties { get; private set; }

        public ItemPropertiesPrefabs PrefabsProperties { get; private set; }

        public ItemPropertiesSurface SurfaceProperties { get; private set; }

        public ItemPropertiesUpgrade UpgradeProperties { get; private set; }

        public ItemPropertiesDecorationMaterials DecorationMaterialsProperties { get; private set; }

        public ItemPropertiesHandyTools HandyToolsProperties { get; private set; }

        public ItemPropertiesPlacer PlacerProperties { get; private set; }

        /// <summary>
        /// ItemPropertiesBase is the only type added to _properties, so GetItemProperty returns
        /// null for every other type.
        /// </summary>
        private void InitializeProperties(JSONObject jsonObj)
        {
            if (ItemPropertiesBase.IsExistInJson(jsonObj))
            {
                var props = new ItemPropertiesBase(jsonObj);
                _properties[typeof(ItemPropertiesBase)] = props;
            }
        }

        /// <summary>
        /// Looks up by exact type; asking for a subclass or a base of the stored type returns null.
        /// </summary>
        public T GetItemProperty<T>() where T : ItemProperties
        {
            var key = typeof(T);
            if (_properties.ContainsKey(key))
            {
                return _properties[key] as T;
            }

            return null;
        }

        /// <summary>
        /// Returns false whenever either side is the ItemBaseNull sentinel, even the sentinel
        /// compared with itself. Otherwise it is true when the other item's first name is among
        /// this item's names. For example, Names ["axe", "stone_axe"] equals an item named
        /// ["stone_axe"], but that item does not equal this one in return.
        /// </summary>
        public bool Equals(ItemBase other)
        {
            if (other == ItemBaseNull || this == ItemBaseNull)
            {
                return false;
            }

            return Names.Contains(other.Names[0]);
        }
    }
}
