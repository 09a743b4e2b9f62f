/*
 * Builds the game's secondary managers under this object: each gets its own child GameObject, has
 * its component added, and is initialized at once before the next one is made. The order is fixed:
 * network part, resources, utilities, shop, then save/load. A manager initialized later can
 * therefore use managers created before it. The created components are exposed through properties
 * that only this class assigns.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement;
using GameLogicScripts;
using UnityEngine;
namespace CoreScripts.DataManagement
{
    /// <summary>
    ///     Main Data Manager Manages all secondary data (including , but not limited with: SaveLoadManagement and
    ///     ResourcesManagement).
    /// </summary>
    public class DataManager : MonoBehaviour
    {
        /// <summary>
        /// Each of these properties is null until Initialize has run, and the private setters mean
        /// only Initialize assigns them.
        /// </summary>
        public SaveLoadManagement.SaveLoadManager SaveLoadManager { get; private set; }
        public ResourcesManagement.GameResourcesManager ResourcesManager { get; private set; }
        public NetworkManagement.NetworkPartManager NetworkPart { get; private set; }
        public GameUtilitiesManagement.GameUtilitiesManager Utilities { get; private set; }
        public GameUtilitiesManagement.ShopManagement.ShopManager ShopManager { get; private set; }

        /// <summary>
        ///     Creates and initializes all secondary managers
        /// </summary>
        public void Initialize(GameManager gameManager)
        {
            // Rolls the shared static RandomInt before any manager is created, so it already holds
            // a value from 4 to 101 when the managers initialize.
            GameUtilitiesManager.GenerateRandomInt();
            //Network
            var networkPartManager = ResourcesManagement.ConcreteResourcesManagers.AssetResourcesManager
                .CreateEmptyGameObject("NetworkPartScripts", transform);
            NetworkPart = networkPartManager.AddComponent<NetworkManagement.NetworkPartManager>();
            NetworkPart.Initialize();
            //ResourceManager
            var gameResourcesManager = ResourcesManagement.ConcreteResourcesManagers.AssetResourcesManager
                .CreateEmptyGameObject("GameResourcesManagerScripts", transform);
            ResourcesManager = gameResourcesManager.AddComponent<ResourcesManagement.GameResourcesManager>();
            // Resources must be ready before Utilities, because constructing
            // GameTestingDataManager inside Utilities.Initialize reads ResourcesManager through
            // GameManager.Instance.DataManager.
            ResourcesManager.Initialize();
            //Utilities
            var utilitiesManager = ResourcesManagement.ConcreteResourcesManagers.AssetResourcesManager
                .CreateEmptyGameObject("GameUtilitiesManager", transform);
            Utilities = utilitiesManager.AddComponent<GameUtilitiesManagement.GameUtilitiesManager>();
            Utilities.Initialize();
            //ShopManager
            var shopManager = ResourcesManagement.ConcreteResourcesManagers.AssetResourcesManager
                .CreateEmptyGameObject("ShopManager", transform);
            ShopManager = shopManager.AddComponent<GameUtilitiesManagement.ShopManagement.ShopManager>();
            ShopManager.Initialize();
            //Save Load
            var saveLoadManager = ResourcesManagement.ConcreteResourcesManagers.AssetResourcesManager
                .CreateEmptyGameObject("SaveLoadManager", transform);
            SaveLoadManager = saveLoadManager.AddComponent<SaveLoadManagement.SaveLoadManager>();
            SaveLoadManager.Initialize();
        }
    }
}
