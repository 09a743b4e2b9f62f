/*
 * Reads an optional JSON test configuration stored in the resources manager's references under the
 * key TestConfiguration. When it is enabled, the listed items are added to the player's inventory.
 * The config is loaded once in the constructor, which needs GameManager.Instance and its
 * ResourcesManager to exist. EnableIfNeeded, called from
 * GameUtilitiesManager.RunTestsOnLevelWasLoaded, reaches the inventory through
 * LevelManager.Instance.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemHolderManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement;

namespace CoreScripts.DataManagement.GameUtilitiesManagement.GameTesting
{
    public class GameTestingDataManager {
        #region Properties and Fields

        private GameManager _gameManager;

        public bool Enabled { get; private set; }

        public bool BenchmarkMode { get; private set; }

        public Dictionary<string, int> ItemsToAdd { get; private set; }

        #endregion

        #region Methods

        public GameTestingDataManager() {
            _gameManager = GameManager.Instance;
            LoadConfig();
        }

        private void LoadConfig() {
            ReferencesManager referencesManager = _gameManager.DataManager.ResourcesManager.ReferencesManager;
            // No configuration assigned
            if(!referencesManager.References.ContainsKey("TestConfiguration"))
                return;
            string json = referencesManager.References["TestConfiguration"];
            var jsonObj = new JSONObject(json, -2, false, false);
            Enabled = jsonObj.GetField("enable_test_configuration").b;
            BenchmarkMode = jsonObj.GetField("benchmark_mode").b;
            if (Enabled) {
                // ItemsToAdd is filled only when Enabled is true, which is also the only case in
                // which EnableIfNeeded reads it.
                ItemsToAdd = MyJsonHelper.ConvertToDictStringInt(jsonObj["items_to_add"]);
            }
        }

        public void EnableIfNeeded() {
            if (Enabled) {
                foreach (KeyValuePair<string, int> pair in ItemsToAdd) {
                    LevelManager.Instance.GameplayManager.Player.GlobalPlayer.InventoryController.PlayerInventory.AddItem(ItemHolderFactory.Instance.GetItem(pair.Key, pair.Value, 1f));
                }   
            }
        }

        #endregion
    }
}
