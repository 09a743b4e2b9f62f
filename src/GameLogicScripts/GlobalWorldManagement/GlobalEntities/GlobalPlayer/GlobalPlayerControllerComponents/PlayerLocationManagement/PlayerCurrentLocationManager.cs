/*
 * Switches the player between work locations and realty houses and keeps the realty, work and
 * quest controllers in step with that choice. Each go-to method returns early when the target is
 * already current. Otherwise it marks both controllers dirty, publishes a save request, drops the
 * running quest, points the controllers at the new place, destroys the player controller and
 * enters the new scene. After a load, RestoreFromSaveData picks the location type and
 * UpdateLocationDataAfterLevelRestore pushes level state back into quest or house data.
 * PlayerQuestManager loads quest templates into a static dictionary, builds the work quest from
 * saved JSON or a template, and pays its reward.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.DataManagement.SaveLoadManagement;
using CoreScripts.DataManagement.SaveLoadManagement.SaveSystem;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.RealtyManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement.WorkQuestsManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement.WorkQuestsManagement.WorkQuestModels;
using GameLogicScripts.GlobalWorldManagement.LevelManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement
{
    /// <summary>
    /// This class represents the player current location manager which allows control current player location, enter to locations etc
    /// </summary>
    public class PlayerCurrentLocationManager
    {
        /// <summary>
        /// The location name to clear
        /// </summary>
        private string _locationToClear;

        /// <summary>
        /// The player reference
        /// </summary>
        private GlobalPlayerController _player;

        /// <summary>
        /// Creates the new instance of PlayerCurrentLocationManager
        /// </summary>
        public PlayerCurrentLocationManager(GlobalPlayerController player)
        {
            _player = player;
            // The sub-controllers receive this manager while it is still being constructed.
            // PlayerQuestManager's constructor loads quest templates and registers with the common
            // saver at once.
            this.PlayerRealtyController = new PlayerRealtyController(this);
            this.PlayerWorkController = new PlayerWorkController(this);
            this.PlayerQuestManager = new PlayerQuestManager(this);
            _locationToClear = null;
        }

        /// <summary>
        /// Gets the player realty controller reference
        /// </summary>
        public PlayerRealtyController PlayerRealtyController { get; private set; }

        /// <summary>
        /// Gets the player work controller reference
        /// </summary>
        public PlayerWorkController PlayerWorkController { get; private set; }

        /// <summary>
        /// Gets the player quest manager reference
        /// </summary>
        public PlayerQuestManager  PlayerQuestManager{ get; private set; }

        /// <summary>
        /// Gets the player's current location type reference
        /// </summary>
        public LocationType CurrentLocationType { get; private set; }

        /// <summary>
        /// Restores the player location manager from save data
        /// </summary>
        public void RestoreFromSaveData()
        {
            this.PlayerRealtyController.RestoreFromSaveData();
            this.PlayerWorkController.RestoreFromSaveData();

            // The work check comes after both restores. Being at work wins and clears the house;
            // otherwise the player is placed in a realty house and any work location is cleared,
            // so at most one of the two stays set.
            if (this.PlayerWorkController.IsOnWorkNow())
            {
                this.CurrentLocationType = LocationType.Work;
                this.PlayerRealtyController.SetCurrentPlayerHouse(null);
            }
            else
            {
                this.CurrentLocationType = LocationType.RealtyHouse;
                this.PlayerWorkController.SetCurrentWorkLocation(null);
            }
            
            // The scene entered comes from the player's own CurrentLocation, not from either
            // controller set above.
            GlobalWorldController.Instance.GameLocationManager.EnterToLocation(_player.CurrentLocation);
        }

        /// <summary>
        /// Goes to work location
        /// </summary>
        public void GoToWorkLocation(WorkLocationController workLocationController)
        {
            // Choosing the work location the player is already at does nothing: no save, no quest
            // reset and no scene reload.
            if (this.PlayerWorkController.GetCurrentWorkLocation() == workLocationController)
            {
                return;
            }

            // Both controllers are marked dirty and a SaveGame message is published while the old
            // location is still current, before any part of the switch below.
            PlayerWorkController.SetDirty(true);
            PlayerRealtyController.SetDirty(true);
            
            EventBus.Instance.Publish(Topic.SaveGame, new BaseEventBusMessage(Topic.SaveGame, "SaveGame"));
            
            // The running quest is destroyed here, and no quest for the new place is created in
            // this method.
            this.PlayerQuestManager.DestroyCurrentQuest();
                        
            this.PlayerWorkController.SetCurrentWorkLocation(workLocationController);
            this.PlayerRealtyController.SetCurrentPlayerHouse(null);
            this.CurrentLocationType = LocationType.Work;
            
            GlobalWorldController.Instance.EntityManager.PlayerController.ManualDestroy();
            
            EnterToLocation(workLocationController.GetTemplate().GameLocationName);

            // Both controllers are marked dirty again after the switch, so the new location state
            // is flagged as well.
            PlayerWorkController.SetDirty(true);
            PlayerRealtyController.SetDirty(true);
        }

        /// <summary>
        /// Goes to realty location
        /// </summary>
        public void GoToRealtyLocation(RealtyHouseController realtyHouseController)
        {
            // The work location's name is recorded before the same-house check, so it is kept for
            // ClearLastLocationIfNeeded even if the early return is taken. Example: leaving a work
            // location whose template names scene A sets _locationToClear to A.
            if (PlayerWorkController.IsOnWorkNow())
            {
                _locationToClear = PlayerWorkController.GetCurrentWorkLocation().GetTemplate().GameLocationName;
            }

            // Picking the house the player already occupies skips the save, the quest reset and
            // the scene reload.
            if (this.PlayerRealtyController.GetCurrentPlayerHouse() == realtyHouseController)
            {
                return;
            }
            
            PlayerWorkController.SetDirty(true);
            PlayerRealtyController.SetDirty(true);
            
            EventBus.Instance.Publish(Topic.SaveGame, new BaseEventBusMessage(Topic.SaveGame, "SaveGame"));
            
            this.PlayerQuestManager.DestroyCurrentQuest();
            
            this.PlayerRealtyController.SetCurrentPlayerHouse(realtyHouseController);
            this.PlayerWorkController.SetCurrentWorkLocation(null);
            this.CurrentLocationType = LocationType.RealtyHouse;

            GlobalWorldController.Instance.EntityManager.PlayerController.ManualDestroy();
            EnterToLocation(realtyHouseController.GetTemplate().GameLocationName);
            
            PlayerRealtyController.SetDirty(true);
            PlayerWorkController.SetDirty(true);
        }

        /// <summary>
        /// Updates the location data after level restore
        /// </summary>
        public void UpdateLocationDataAfterLevelRestore()
        {
            // Only the side matching the current location type is refreshed: quest rooms at work,
            // house data in a realty house. Any other type does nothing.
            if (CurrentLocationType == LocationType.Work)
            {
                PlayerQuestManager.UpdateQuestDataFromLevel();
            }
            else if (CurrentLocationType == LocationType.RealtyHouse)
            {
                PlayerRealtyController.UpdateHouseDataFromLevel();
            }
        }

        /// <summary>
        /// Clears the last location if needed
        /// </summary>
        public void ClearLastLocationIfNeeded()
        {
            // Wipes the saved scene component data of the work location recorded on leaving it,
            // then resets the field so each recorded name is cleared once. A null or empty name
            // skips the wipe.
            if (!string.IsNullOrEmpty(_locationToClear))
            {
                SaveLoadManager.Instance.SceneComponentSaver.ClearAllComponentsDataInLocation(_locationToClear);
            }

            _locationToClear = null;
        }
        
        /// <summary>
        /// Enters to game location by calling the game location manager
        /// </summary>
        private void EnterToLocation(string locationName)
        {
            // The player's current place is updated before the location manager enters the scene
            // of the same name.
            _player.SetCurrentPlace(GlobalWorldController.Instance.GameLocationManager.GetGameLocationByName(locationName));
            GlobalWorldController.Instance.GameLocationManager.EnterToLocation(locationName);
        }
    }

    /// <summary>
    /// This mini class represents the    player quest manager which provide control player work quests
    /// </summary>
    public class PlayerQuestManager : ISavingCommonGameComponent
    {
        /// <summary>
        /// The work quest templates static reference
        /// </summary>
        public static readonly Dictionary<string, WorkQuestTemplate> QuestTemplates = new Dictionary<string, WorkQuestTemplate>();
        /// <summary>
        /// The player current location manager reference
        /// </summary>
        private readonly PlayerCurrentLocationManager _locationManager;

        /// <summary>
        /// Creates the PlayerQuestManager instance
        /// </summary>
        public PlayerQuestManager(PlayerCurrentLocationManager locationManager)
        {
            // The manager registers with the common saver before _locationManager is assigned.
            InitializeQuestTemplates();
            SaveLoadManager.Instance.CommonComponentSaver.AddComponentToSaveList(this);
            _locationManager = locationManager;
        }

        /// <summary>
        /// Gets the current work quest
        /// </summary>
        public WorkQuest CurrentQuest { get; private set; }
        
        /// <summary>
        /// Initializes the quest templates
        /// </summary>
        private void InitializeQuestTemplates()
        {
            // Templates are read as JSON from the WorkQuestsData reference. Each entry under the
            // work_quests key becomes one template, keyed by its entry name.
            string questsData = ReferencesManager.Instance.GetReference(ReferencesNames.WorkQuestsData);
            JSONObject questsDataObject = new JSONObject(questsData);
            Dictionary<string, JSONObject> questsDataDictionary =
                MyJsonHelper.ConvertToDictStringObject(questsDataObject, "work_quests");

            foreach (var questData in questsDataDictionary)
            {
                WorkQuestTemplate questTemplate = new WorkQuestTemplate(questData.Key, questData.Value);

                // The indexer overwrites an existing key, so a second manager refreshes the shared
                // static templates instead of throwing on duplicates.
                QuestTemplates[questData.Key] = questTemplate;
            }
        }
        
         /// <summary>
        /// Creates the quest from template
        /// </summary>
        private void CreateQuestFromTemplate()
        {
            // Requires a current work location whose template's WorkQuest id is a key in
            // QuestTemplates. A missing key makes the dictionary indexer throw
            // KeyNotFoundException.
            WorkLocationController workLocationController = _locationManager.PlayerWorkController.GetCurrentWorkLocation();
            WorkQuestTemplate questTemplate = QuestTemplates[workLocationController.GetTemplate().WorkQuest];
            CurrentQuest = new WorkQuest(questTemplate);
        }

        /// <summary>
        /// Creates the quest from save data
        /// </summary>
        public void CreateQuestFromSaveData()
        {
            string questData = SaveLoadManager.Instance.CommonComponentSaver.GetCommonComponent(this);
            
            // A null or empty string, which is what GetSaveData returns when there is no quest,
            // leads to a new quest built from the work location's template.
            if (!string.IsNullOrEmpty(questData))
            {
                JSONObject questDataJson = new JSONObject(questData);
                WorkQuestSaveModel workQuestSave = new WorkQuestSaveModel(questDataJson);
                CurrentQuest = new WorkQuest(workQuestSave);
            }
            else
            {
                CreateQuestFromTemplate();
            }
        }

        /// <summary>
        /// Updates the quest data from level after new level restored
        /// </summary>
        public void UpdateQuestDataFromLevel()
        {
            HouseManager houseManager = LevelManager.Instance.GameplayManager.HouseManager;

            // Each quest room looks up its parent room by id in the loaded house. Rooms missing
            // from the level are skipped, and with no quest nothing is updated.
            if (CurrentQuest != null)
            {
                List<WorkQuestRoomController> questRooms = CurrentQuest.GetAllQuestRoomControllers();

                foreach (WorkQuestRoomController questRoomController in questRooms)
                {
                    RoomController roomController = houseManager.GetRoom(questRoomController.GetParentRoomId());

                    if (roomController != null)
                    {
                        questRoomController.UpdateStateFromRoom(roomController);
                    }
                }
            }
        }

        /// <summary>
        /// Destroys the current quest
        /// </summary>
        public void DestroyCurrentQuest()
        {
            // With no quest this does nothing. Otherwise the quest is destroyed and the reference
            // cleared, so GetQuestRoomController returns null and GetSaveData returns an empty
            // string.
            if (CurrentQuest != null)
            {
                CurrentQuest.ManualDestroy();
                CurrentQuest = null;
            }
        }

        /// <summary>
        /// Gets the quest room controller model object
        /// </summary>
        public WorkQuestRoomController GetQuestRoomController(string roomId)
        {
            return CurrentQuest == null ? null : CurrentQuest.GetQuestRoomController(roomId);
        }

        /// <summary>
        /// Ends the current quest
        /// </summary>
        public void EndCurrentQuest()
        {
            if (CurrentQuest != null)
            {
                // Only a positive reward is paid. Example: with 100 money and a reward of 25,
                // WriteMoney gets 125 as the new total and 25 as the change.
                int rewardValue = CurrentQuest.GetCurrentRewardPrice();

                if (rewardValue > 0)
                {
                    int playerMoney = HardCurrency.Instance.GetMoneyAmount();
                    HardCurrency.Instance.WriteMoney(playerMoney + rewardValue, rewardValue);
                }
            }
            
            // The quest is destroyed and this component's saved data is cleared whether or not a
            // reward was paid.
            DestroyCurrentQuest();
            SaveLoadManager.Instance.CommonComponentSaver.ClearComponentData(this);
        }

        /// <inheritdoc />
        public string GetComponentName()
        {
            return "quest_manager";
        }

        /// <inheritdoc />
        public string GetSaveData()
        {
            return CurrentQuest != null ? CurrentQuest.GetSerializedJson() : string.Empty;
        }
        
        /// <inheritdoc />
        public bool IsDirty()
        {
            // Returns true on every call, and SetDirty below changes nothing, so this component is
            // never reported clean.
            return true;
        }
        
        /// <inheritdoc />
        public void SetDirty(bool isDirty)
        {
        }
    }
}
