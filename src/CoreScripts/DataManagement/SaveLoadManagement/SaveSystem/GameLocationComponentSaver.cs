/*
 * Works like the common-component saver, but for components tied to a game location. Each file
 * name is the location name, an underscore and the component name, e.g. a location plus
 * "_house_manager". Saving and loading use the player's current location from
 * GlobalWorldController, so a component is read and written for whichever location is current at
 * call time. Clearing can target every location known to the location manager, a single location,
 * or one component across all locations.
 */
using System.Collections.Generic;
using GameLogicScripts.GlobalWorldManagement;
using UnityEngine;

namespace CoreScripts.DataManagement.SaveLoadManagement.SaveSystem
{
    public class GameLocationComponentSaver
    {
        /// <summary>
        /// Known component names. Clearing by location iterates these, not the registered
        /// components.
        /// </summary>
        private static List<string> _sceneComponents = new List<string>()
        {
            "house_manager", "furniture_items_manager", "wall_furniture_items_manager", "ceiling_items_manager", "interior_placer_items_manager", "surface_placing_items_manager",
        };

        private List<ISavingGameLocationComponent> _componentsToSave = new List<ISavingGameLocationComponent>();

        /// <summary>
        /// Duplicates are rejected with a logged error.
        /// </summary>
        public void AddComponentToSaveList(ISavingGameLocationComponent componentToSave)
        {
            if (!_componentsToSave.Contains(componentToSave))
            {
                _componentsToSave.Add(componentToSave);
            }
            else
            {
                Debug.LogError("Scene Component already exists in list");
            }
        }

        public void RemoveComponentFromSaveList(ISavingGameLocationComponent componentToSave)
        {
            if (_componentsToSave.Contains(componentToSave))
            {
                _componentsToSave.Remove(componentToSave);
            }
            else
            {
                Debug.LogError("Scene Component NOT exists in list. Cant remove it!");
            }
        }

        /// <summary>
        /// The file name depends on the location current at save time, so saving after a location
        /// change writes under the new location.
        /// </summary>
        private void SaveGameLocationComponent(ISavingGameLocationComponent componentToSave)
        {
            FileReadWriteSaveHelper.Instance.StartSaveJob(new FileReadWriteSaveHelper.SaveData(GlobalWorldController.Instance.GetCurrentPlayerLocation().Name + "_" + componentToSave.GetComponentName(), componentToSave.GetSaveData(), "SAVE_FILE_PASSWORD_PLACEHOLDER"));
        }

        /// <summary>
        /// Only dirty components are queued, and each dirty flag is cleared as soon as its write is
        /// queued.
        /// </summary>
        public void SaveAllComponents()
        {
            foreach (var savedComponent in _componentsToSave)
            {
                if (savedComponent != null)
                {
                    if (savedComponent.IsDirty())
                    {
                        SaveGameLocationComponent(savedComponent);
                        savedComponent.SetDirty(false);
                    }
                }
                else
                {
                    Debug.LogError("componentToSave is NULL");
                }
            }
        }

        /// <summary>
        /// Deletes every known component file for every location key. With 3 locations and these 6
        /// names, that is 18 delete attempts; files that do not exist are skipped.
        /// </summary>
        public void ClearAllComponentsData()
        {
            foreach (var location in GlobalWorldController.Instance.GameLocationManager.GameLocations.Keys)
            {
                foreach (var moduleName in _sceneComponents)
                {
                    FileReadWriteSaveHelper.Instance.ClearSaveFile(location + "_" + moduleName);
                }
            }

        }

        /// <summary>
        /// locationName must match the location name that was used when saving.
        /// </summary>
        public void ClearAllComponentsDataInLocation(string locationName)
        {
            foreach (var moduleName in _sceneComponents)
            {
                FileReadWriteSaveHelper.Instance.ClearSaveFile(locationName + "_" + moduleName);
            }
        }

        /// <summary>
        /// Removes this component's file from every known location.
        /// </summary>
        public void ClearComponentData(ISavingGameLocationComponent componentToClear)
        {
            foreach (var location in GlobalWorldController.Instance.GameLocationManager.GameLocations.Keys)
            {
                FileReadWriteSaveHelper.Instance.ClearSaveFile(location + "_" + componentToClear.GetComponentName());
            }
        }

        /// <summary>
        /// Reads for the current location only, and returns an empty string if nothing was saved
        /// there.
        /// </summary>
        public string GetGameLocationComponent(ISavingGameLocationComponent savedComponent)
        {
            return FileReadWriteSaveHelper.Instance.ReadDataFromFile(GlobalWorldController.Instance.GetCurrentPlayerLocation().Name + "_" + savedComponent.GetComponentName(), "SAVE_FILE_PASSWORD_PLACEHOLDER");
        }
    }
}
