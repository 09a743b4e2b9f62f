/*
 * Creates the resource subsystems in dependency order when Initialize is called. The references
 * store comes first, then the asset manager (added as a component on this GameObject), then the
 * settings manager. Both of the later two read from the references store.
 */
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using UnityEngine;

namespace CoreScripts.DataManagement.ResourcesManagement
{
    public class GameResourcesManager : MonoBehaviour
    {
        public ReferencesManager ReferencesManager { get; private set; }
        public AssetResourcesManager AssetManager { get; private set; }
        public SettingsManager SettingsManager { get; private set; }

        public void Initialize()
        {
            ReferencesManager = new ReferencesManager();
            AssetManager = gameObject.AddComponent<AssetResourcesManager>();
            AssetManager.Initialize(ReferencesManager);
            // SettingsManager loads or creates the saved preset in its constructor, so settings
            // are available as soon as Initialize returns.
            SettingsManager = new SettingsManager(ReferencesManager);
        }
    }
}
