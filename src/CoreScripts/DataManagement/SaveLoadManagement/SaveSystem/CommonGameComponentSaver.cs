/*
 * Keeps a registry of game-wide saveable components and maps each one to a file named
 * "common_component_" plus its component name. SaveAllComponents writes only components whose
 * IsDirty is true. Each flag is cleared right after its write is queued, before the background job
 * finishes. Loading and clearing use the same file helper and naming scheme.
 * ClearAllComponentsData works from a fixed list of known names, not from the registered
 * components.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CoreScripts.DataManagement.SaveLoadManagement.SaveSystem
{
    public class CommonGameComponentSaver
    {
        /// <summary>
        /// Known names, used only for bulk clearing. A registered component whose name is not
        /// listed here is left alone by ClearAllComponentsData.
        /// </summary>
        private static List<string> _commonComponents = new List<string>()
        {
            "global_ambience", "player", "realty_controller", "work_controller", "quest_manager",
        };

        private List<ISavingCommonGameComponent> _componentsToSave = new List<ISavingCommonGameComponent>();

        /// <summary>
        /// Duplicates are rejected with a logged error, so each component is saved at most once per
        /// pass.
        /// </summary>
        public void AddComponentToSaveList(ISavingCommonGameComponent componentToSave)
        {
            if (!_componentsToSave.Contains(componentToSave))
            {
                _componentsToSave.Add(componentToSave);
            }
            else
            {
                Debug.LogError("Component already exists in list");
            }
        }

        public void RemoveComponentFromSaveList(ISavingCommonGameComponent componentToSave)
        {
            if (_componentsToSave.Contains(componentToSave))
            {
                _componentsToSave.Remove(componentToSave);
            }
            else
            {
                Debug.LogError("Component NOT exists in list. Cant remove it!");
            }
        }

        public void ClearAllComponentsData()
        {
            foreach (var moduleName in _commonComponents)
            {
                FileReadWriteSaveHelper.Instance.ClearSaveFile("common_component_" + moduleName);
            }
        }

        public void ClearComponentData(ISavingCommonGameComponent component)
        {
            FileReadWriteSaveHelper.Instance.ClearSaveFile("common_component_" + component.GetComponentName());
        }

        /// <summary>
        /// Null entries are logged and skipped, and components that are not dirty are not
        /// rewritten.
        /// </summary>
        public void SaveAllComponents()
        {
            foreach (var savedComponent in _componentsToSave)
            {
                if (savedComponent != null)
                {
                    if (savedComponent.IsDirty())
                    {
                        SaveCommonComponent(savedComponent);
                        savedComponent.SetDirty(false);
                    }
                }
                else
                {
                    Debug.LogError("componentToSave is NULL");
                }
            }
        }

        private void SaveCommonComponent(ISavingCommonGameComponent componentToSave)
        {
            FileReadWriteSaveHelper.Instance.StartSaveJob(new FileReadWriteSaveHelper.SaveData("common_component_" + componentToSave.GetComponentName(), componentToSave.GetSaveData(), "SAVE_FILE_PASSWORD_PLACEHOLDER"));
        }

        /// <summary>
        /// Returns an empty string when there is neither a file nor a PlayerPrefs entry for the
        /// component.
        /// </summary>
        public string GetCommonComponent(ISavingCommonGameComponent savedComponent)
        {
            return FileReadWriteSaveHelper.Instance.ReadDataFromFile("common_component_" + savedComponent.GetComponentName(), "SAVE_FILE_PASSWORD_PLACEHOLDER");
        }
    }
}
