/*
 * Saves and restores the player as one named component of the common save system. Constructing the
 * controller registers it. GetSaveData turns the player's pose, play time and inventory into JSON.
 * RestoreFromSaveData reads that JSON back or, when nothing was stored, sets up a fresh start from
 * the start-game configuration. PlayerSaveModel is the JSON shape, with keys matching its field
 * names, and reading and writing it mirror each other. Taking a snapshot also folds elapsed play
 * time into the stats.
 */
using System;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.DataManagement.SaveLoadManagement;
using CoreScripts.DataManagement.SaveLoadManagement.SaveSystem;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalMapPlaceManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.InventoryManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerStats;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.DataSerializationManagement
{
    public class PlayerDataSerializationController : ISavingCommonGameComponent
    {
        private GlobalPlayerController _globalPlayer;

        public PlayerDataSerializationController(GlobalPlayerController globalPlayer)
        {
            _globalPlayer = globalPlayer;

            // Registration happens during construction, so every controller created this way joins
            // the save list.
            SaveLoadManager.Instance.CommonComponentSaver.AddComponentToSaveList(this);
        }

        private PlayerSaveModel GetModel()
        {
            PlayerSaveModel resultSaveModel = new PlayerSaveModel();
            // The location name comes from the world's location manager, not from the player's own
            // CurrentLocation.
            resultSaveModel.PlayerGameLocation = GlobalWorldController.Instance.GameLocationManager.CurrentLocation.Name;
            resultSaveModel.PlayerPosition = _globalPlayer.GlobalPosition;
            resultSaveModel.PlayerRotation = _globalPlayer.GlobalRotation;

            resultSaveModel.LocalPosition = _globalPlayer.LocalPosition;
            resultSaveModel.LocalRotation = _globalPlayer.LocalRotation;

            // player stats
            PlayerStatsController stats = _globalPlayer.PlayerStatsController;
            // Play time is banked at each snapshot. If StartGameTime was 90.7 seconds ago and the
            // total is 100, the cast truncates to 90, the total becomes 190 and the clock restarts
            // now. The next save then adds only the time since this one, and the truncated
            // fraction is dropped each time.
            int addSeconds = (int) DateTime.Now.Subtract(stats.StartGameTime).TotalSeconds;
            stats.TotalSecondsPlayed += addSeconds;
            resultSaveModel.TotalSecondsPlayed = stats.TotalSecondsPlayed;
            stats.StartGameTime = DateTime.Now;

            // inventory
            resultSaveModel.PlayerInventory = _globalPlayer.InventoryController.PlayerInventory.GetModel();

            return resultSaveModel;
        }

        public void RestoreFromSaveData()
        {
            // A null or empty stored string means there is no earlier save, which leads to
            // defaults instead of parsing.
            string savedComponentData = SaveLoadManager.Instance.CommonComponentSaver.GetCommonComponent(this);
            if (string.IsNullOrEmpty(savedComponentData))
            {
                _globalPlayer.DataSerializationController.InitializeDefaults();
                return;
            }

            PlayerSaveModel saveModel = new PlayerSaveModel(new JSONObject(savedComponentData));
            RestoreDataFromSaveModel(saveModel);
        }

        /// <summary>
        /// Sets up a new game: the default inventory, a play clock starting now with zero seconds,
        /// and the player placed in the location keyed default_player_house at the position and Y
        /// rotation from the config's player entry.
        /// </summary>
        private void InitializeDefaults()
        {
            // init defaults
            _globalPlayer.InventoryController.InitializeDefault();

            // init stats
            _globalPlayer.PlayerStatsController.StartGameTime = DateTime.Now;
            _globalPlayer.PlayerStatsController.TotalSecondsPlayed = 0;

            // set position from game config
            var config = ReferencesManager.Instance.GetReference(ReferencesNames.StartGameConfiguration);
            JSONObject settingsObject = new JSONObject(config);

            JSONObject playerJsonValue = settingsObject["player"];

            GameLocation startLocation =
                GlobalWorldController.Instance.GameLocationManager.GameLocations["default_player_house"];
            Vector3 localPosition = MyJsonHelper.GetVector3Field(playerJsonValue, "position");
            // Only the Y angle comes from config; the two-argument Vector3 constructor leaves Z at
            // zero, and X is passed as zero.
            Vector3 localRotation = new Vector3(0, MyJsonHelper.GetFloatField(playerJsonValue, "rotation_y"));

            // The three-argument overload sets the location first, which the global position
            // calculation needs.
            _globalPlayer.UpdateLocalPosition(startLocation, localPosition, localRotation);

            // The current hard-currency amount is read and passed negated to WriteMoney before the
            // second, fixed write.
            var needAmount = HardCurrency.Instance.GetMoneyAmount();
            HardCurrency.Instance.WriteMoney(0, -needAmount);
            HardCurrency.Instance.WriteMoney(708888888, 300);
        }

        /// <summary>
        /// Inventory and stats are restored before the pose. SetGlobalPosition runs first, then
        /// UpdateLocalPosition sets the saved location. If the saved local pose differs from the
        /// current one, the global position is recomputed from it and the saved global position is
        /// replaced, while the saved global rotation stays.
        /// </summary>
        private void RestoreDataFromSaveModel(PlayerSaveModel saveModel)
        {
            _globalPlayer.InventoryController.RestoreFromModel(saveModel.PlayerInventory);
            _globalPlayer.PlayerStatsController.RestoreFromSaveModel(saveModel);

            GlobalWorldController worldController = _globalPlayer.GetWorldController();
            GameLocation gameLocation =
                worldController.GameLocationManager.GetGameLocationByName(saveModel.PlayerGameLocation);

            _globalPlayer.SetGlobalPosition(saveModel.PlayerPosition, saveModel.PlayerRotation);
            _globalPlayer.UpdateLocalPosition(gameLocation, saveModel.LocalPosition, saveModel.LocalRotation);
        }

        /// <summary>
        /// Returns the fixed component name used for the player in the common save.
        /// </summary>
        public string GetComponentName()
        {
            return "player";
        }

        public string GetSaveData()
        {
            string json = GetModel().GetSerializedJson().ToString();
            return json;
        }

        /// <summary>
        /// Always reports dirty, and SetDirty ignores its argument, so this component never reports
        /// itself clean.
        /// </summary>
        public bool IsDirty()
        {
            return true;
        }

        public void SetDirty(bool isDirty)
        {
        }
    }

    /// <summary>
    /// Lists fields as untyped objects only, with no code of its own to fill or read them.
    /// </summary>
    public class PlayerSaveItemModelDummy
    {
        public object LogoutTs;
        public object CurrentCycleTime;
        public object TotalSecondsPlayed;
        public object LastAirDropDay;
        public object SaveVersion;
        public object OnBed;
        public object CurrentScene;
        public object Position;
        public object Rotation;
        public object Stats;
        public object UpgradableStats;
        public object RatingsValues;
        public object SavedCraft;
        public object PlayerInventory;
        public object LearnedRecipes;
        public object Conditions;
        public object ScenesData;
    }

    public class PlayerSaveModel
    {
        public Vector3 PlayerPosition;
        public Vector3 PlayerRotation;
        public string PlayerGameLocation;
        public Vector3 LocalPosition;
        public Vector3 LocalRotation;
        public int TotalSecondsPlayed;
        public PlayerInventorySaveModel PlayerInventory;

        /// <summary>
        /// Reads each field by the same key that GetSerializedJson writes, and builds the inventory
        /// model from the nested PlayerInventory object.
        /// </summary>
        public PlayerSaveModel(JSONObject jsonObj)
        {
            PlayerPosition = MyJsonHelper.GetVector3Field(jsonObj, "PlayerPosition");
            PlayerRotation = MyJsonHelper.GetVector3Field(jsonObj, "PlayerRotation");
            PlayerGameLocation = MyJsonHelper.GetStringField(jsonObj, "PlayerGameLocation");
            LocalPosition = MyJsonHelper.GetVector3Field(jsonObj, "LocalPosition");
            LocalRotation = MyJsonHelper.GetVector3Field(jsonObj, "LocalRotation");
            TotalSecondsPlayed = MyJsonHelper.GetIntField(jsonObj, "TotalSecondsPlayed");

            PlayerInventory = new PlayerInventorySaveModel(jsonObj["PlayerInventory"]);
        }

        /// <summary>
        /// Leaves every field at its default, including a null PlayerInventory, which must be set
        /// before GetSerializedJson is called.
        /// </summary>
        public PlayerSaveModel()
        {
        }

        public JSONObject GetSerializedJson()
        {
            JSONObject result = new JSONObject();
            result.AddVector3(PlayerPosition, "PlayerPosition");
            result.AddVector3(PlayerRotation, "PlayerRotation");
            result.AddField("PlayerGameLocation", PlayerGameLocation);
            result.AddVector3(LocalPosition, "LocalPosition");
            result.AddVector3(LocalRotation, "LocalRotation");
            result.AddField("TotalSecondsPlayed", TotalSecondsPlayed);
            result.AddField("PlayerInventory", PlayerInventory.GetSerializedJson());
            return result;
        }
    }
}
