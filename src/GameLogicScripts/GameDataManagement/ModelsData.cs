/*
 * Loads the item catalogue and the game settings presets from ReferencesManager JSON into static
 * collections that the whole program shares. Constructing a ModelsData runs InitializeItems and
 * then InitGameSettingsPresets, so these statics stay empty until an instance has been created.
 */
using System.Collections.Generic;
using GameLogicScripts.GameDataManagement.TemplateSystem;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using CoreScripts.DataManagement.ResourcesManagement;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers.SettingsManagement;

namespace GameLogicScripts.GameDataManagement
{
    public class ModelsData
    {
        public static EmptyTemplate EmptyTemplate = new EmptyTemplate();
        /// <summary>
        /// Keyed by every name in an item's Names, so aliases map to the same ItemBase; when two
        /// items share a name, the one read later wins.
        /// </summary>
        public static Dictionary<string, ItemBase> AllItems = new Dictionary<string, ItemBase>();
        /// <summary>
        /// Holds each item once, in the order read, whereas AllItems may hold the same item under
        /// several keys.
        /// </summary>
        public static List<ItemBase> AllItemsList = new List<ItemBase>();
        
        public static Dictionary<string, GameSettingsPreset> GameSettingsPresets = new Dictionary<string, GameSettingsPreset>();
        
        private ReferencesManager _referencesManager;
        
        public ModelsData()
        {
            _referencesManager = ReferencesManager.Instance;
            InitializeItems();
            
            InitGameSettingsPresets();
        }

        public void InitializeItems()
        {
            // The Items reference is a two-level JSON object: categories whose values map item
            // keys to item JSON. Neither the category keys nor the item keys are stored.
            JSONObject itemCategoriesJson = new JSONObject(_referencesManager.References["Items"]);

            var itemsCategories = MyJsonHelper.ConvertToDictStringObject(itemCategoriesJson);

            foreach (var itemCategory in itemsCategories)
            {
                var itemsInCategory = MyJsonHelper.ConvertToDictStringObject(itemCategory.Value);
                foreach (var itemInCategory in itemsInCategory)
                {
                    ItemBase item = new ItemBase(itemInCategory.Value);
                    AllItemsList.Add(item);
                    foreach (var name in item.Names)
                    {
                        AllItems[name] = item;
                    }
                }
            }
        }

        public void InitGameSettingsPresets()
        {
            JSONObject settingsPresetsJson = new JSONObject(_referencesManager.GetReference(ReferencesNames.GameSettingsPresets)); 
            var settingsPresetsPresets = MyJsonHelper.ConvertToDictStringObject(settingsPresetsJson);

            foreach (var settingsPreset in settingsPresetsPresets)
            {
                // Presets are keyed by their JSON key, and a repeated key overwrites the earlier
                // preset.
                GameSettingsPresets[settingsPreset.Key] = new GameSettingsPreset(settingsPreset.Value, string.Empty);
            }
        }

    }
}
