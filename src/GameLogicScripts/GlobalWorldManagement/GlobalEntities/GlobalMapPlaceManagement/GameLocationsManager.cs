/*
 * Builds the registry of game locations from the references JSON at construction and tracks which
 * one the player entered. Entering a location records it as CurrentLocation and asks
 * MainGameLogicManager to load its scene. OnLevelLoad forwards to LevelManager.
 * OnLevelRestoreFromSave rebuilds saved state in a fixed order: player location cleanup, the work
 * quest when needed, the level, the player's location data, then a load-finished event.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.DataManagement.SaveLoadManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalMapPlaceManagement
{
    public class GameLocationsManager
    {
        public Dictionary<string,GameLocation> GameLocations = new Dictionary<string,GameLocation>();
        public GameLocation CurrentLocation { get; private set; } 
        
        private MainGameLogicManager _gameLogicManager;
        
        public GameLocationsManager(MainGameLogicManager gameLogicManager)
        {
            _gameLogicManager = gameLogicManager;
            CreateGameLocations();
        }

        private void CreateGameLocations()
        {
            // All locations are built once, at construction, from the game locations reference
            // JSON.
            string jsonData = ReferencesManager.Instance.GetReference(ReferencesNames.GameLocationsData);
            JSONObject json = new JSONObject(jsonData);
            Dictionary<string,JSONObject> jsonObjects = MyJsonHelper.ConvertToDictStringObject(json);
            foreach (var locationPair in jsonObjects)
            {
                // A key already in GameLocations is logged and skipped, so the first location
                // stored under a name is kept.
                if (GameLocations.ContainsKey(locationPair.Key))
                {
                    Debug.LogError($"Already have this location in dict");
                    continue;
                }
                
                GameLocation gameLocation = new GameLocation(locationPair.Value);
                GameLocations.Add(locationPair.Key,gameLocation);
            }
        }
        
        public void EnterToLocation(GameLocation gameLocation)
        {
            // CurrentLocation changes before the load call is made, not after the scene finishes
            // loading.
            CurrentLocation = gameLocation;
            _gameLogicManager.LoadNewScene(gameLocation.SceneData.SceneName);
        }

        public void EnterToLocation(string gameLocationName)
        {
            // The name must be a key in GameLocations. Otherwise null is passed on, and the other
            // overload reads SceneData from it.
            GameLocation gameLocation = GetGameLocationByName(gameLocationName);
            EnterToLocation(gameLocation);
        }

        public GameLocation GetGameLocationByName(string locationName)
        {
            // Returns null for unknown names instead of throwing.
            if (GameLocations.ContainsKey(locationName))
            {
                return GameLocations[locationName];
            }

            return null;
        }

        public void ClearLocationSaveData(string gameLocationName)
        {
            // Drops the saved scene component data for the named location through the scene
            // component saver.
            SaveLoadManager.Instance.SceneComponentSaver.ClearAllComponentsDataInLocation(gameLocationName);
        }
        
        public void OnLevelLoad()
        {
            LevelManager.Instance.OnLocationLoad();
        }

        public void OnLevelRestoreFromSave()
        {
            var playerLocationManager = GlobalWorldController.Instance.EntityManager.PlayerController.CurrentLocationManager;
            // ClearLastLocationIfNeeded runs before any restore step.
            playerLocationManager.ClearLastLocationIfNeeded();

            // Так как данные об атакующих босса в квесте должны также сериализоваться в квесте нам нужно
            // заранее восстановить квест прежде чем восстановить врагов
            if (playerLocationManager.CurrentLocationType == GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.LocationType.Work)
            {
                playerLocationManager.PlayerQuestManager.CreateQuestFromSaveData();
            }

            // The level is restored after the quest and before the player's location data is
            // updated from it.
            LevelManager.Instance.RestoreFromModel();
            playerLocationManager.UpdateLocationDataAfterLevelRestore();

            // OnLoadFinished goes out on the level state topic only after every restore step
            // above, so listeners see the restored state.
            EventBus.Instance.Publish(Topic.LevelStateEvents,new BaseEventBusMessage(Topic.LevelStateEvents,"OnLoadFinished",null));
        }
    }
}
