/*
 * Owns the world-wide ambience parts: clock, temperature and ambient sound. It forwards each
 * frame's update to the clock and then to the temperature. As a common save component it writes
 * the clock's day, cycle time and a logout stamp. On restore it either feeds that model to the
 * clock or starts the clock from its configured defaults.
 */
using System;
using CoreScripts.DataManagement.SaveLoadManagement;
using CoreScripts.DataManagement.SaveLoadManagement.SaveSystem;
using GameLogicScripts.GlobalWorldManagement.GlobalAmbienceManagement.DateTimeManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalAmbienceManagement.SoundAmbienceManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalAmbienceManagement.TemperatureManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement;

namespace GameLogicScripts.GlobalWorldManagement.GlobalAmbienceManagement
{
    public class GlobalAmbienceManager : ISavingCommonGameComponent
    {
        public GameTimeController GameTimeController { get; private set; }
        public GameTemperatureController GameTemperatureController { get; private set; }
        public SoundAmbienceManager SoundAmbienceManager { get; private set; }
        
        public GlobalAmbienceManager()
        {
            GameTimeController = new GameTimeController();
            // The time controller is built first because the temperature controller keeps a
            // reference to it.
            GameTemperatureController = new GameTemperatureController(GameTimeController);
            SoundAmbienceManager = new SoundAmbienceManager();
            
            // Registers this object with the common component saver. The same saver supplies the
            // stored string read in RestoreFromSaveModel.
            SaveLoadManager.Instance.CommonComponentSaver.AddComponentToSaveList(this);
        }

        public void RestoreFromSaveModel()
        {
            var saveData = SaveLoadManager.Instance.CommonComponentSaver.GetCommonComponent(this);
            // An empty or missing save string means a new game, so the clock starts from its
            // configuration values.
            if (!string.IsNullOrEmpty(saveData))
            {
                var jsonObj = new JSONObject(saveData);
                GlobalAmbienceSaveModel model = new GlobalAmbienceSaveModel(jsonObj);
                GameTimeController.RestoreFromSaveModel(model);
            }
            else
            {
                InitializeDefaults();
            }
        }

        private void InitializeDefaults()
        {
            GameTimeController.SetNewGameSettings();
        }

        public void ManualUpdate(float deltaTime)
        {
            // Time advances before temperature, so the temperature step reads this frame's cycle
            // position.
            GameTimeController.ManualUpdate(deltaTime);
            GameTemperatureController.ManualUpdate(deltaTime);
        }

        public string GetComponentName()
        {
            return "global_ambience";
        }

        public string GetSaveData()
        {
            return GetSaveModel().GetSerializedJson().ToString();
        }

        private GlobalAmbienceSaveModel GetSaveModel()
        {
            GlobalAmbienceSaveModel saveModel = new GlobalAmbienceSaveModel();
            // The logout stamp is the wall-clock time at save. The next restore uses it to add the
            // seconds spent offline.
            saveModel.LogoutTs = DateTime.Now;
            saveModel.CurrentCycleTime = GameTimeController.GetCurrentCycleTime();
            saveModel.CurrentGameDay = GameTimeController.GetCurrentGameDay();
            return saveModel;
        }

        /// <summary>
        /// Reports dirty on every call, and SetDirty ignores its argument.
        /// </summary>
        public bool IsDirty()
        {
            return true;
        }

        public void SetDirty(bool isDirty)
        {
        }
    }
}
