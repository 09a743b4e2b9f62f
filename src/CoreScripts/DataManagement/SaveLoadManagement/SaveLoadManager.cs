/*
 * Drives saving through the event bus. Once Initialize subscribes it to Topic.SaveGame, messages
 * named "SaveGame", "EnableAutoSave" and "DisableAutoSave" trigger an immediate save, start a
 * periodic save, or stop it. A save runs the common-component saver, then the location-component
 * saver, then the hard-currency save. Instance is assigned only in Initialize, so it stays null
 * until then.
 */
using System.Collections;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement;
using CoreScripts.DataManagement.SaveLoadManagement.SaveSystem;
using GameLogicScripts.GlobalWorldManagement;
using UnityEngine;

namespace CoreScripts.DataManagement.SaveLoadManagement
{
    public class SaveLoadManager : MonoBehaviour, ISubscriber
    {
        public CommonGameComponentSaver CommonComponentSaver { get; private set; }

        public GameLocationComponentSaver SceneComponentSaver { get; private set; }

        private Coroutine _saveCoroutine;

        public static SaveLoadManager Instance { get; private set; }

        public void Initialize()
        {
            CommonComponentSaver = new CommonGameComponentSaver();
            SceneComponentSaver = new GameLocationComponentSaver();
            EventBus.Instance.Subscribe(Topic.SaveGame, this);
            Instance = this;
        }

        /// <summary>
        /// Messages with another topic or an unknown name are ignored.
        /// </summary>
        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if (baseMessage.MessageType == Topic.SaveGame)
            {
                switch (baseMessage.MessageName)
                {
                    case "SaveGame":
                        SaveGame();
                        break;
                    case "EnableAutoSave":
                        StartAutoSaveCoroutine();
                        break;
                    case "DisableAutoSave":
                        StopAutoSaveCoroutine();
                        break;
                }
            }
        }

        private void SaveGame()
        {
            CommonComponentSaver.SaveAllComponents();
            SceneComponentSaver.SaveAllComponents();
            HardCurrency.Instance.SaveData();
        }

        /// <summary>
        /// Stopping first keeps at most one autosave coroutine running, so repeated enable messages
        /// do not stack.
        /// </summary>
        private void StartAutoSaveCoroutine(float period = 30.0f)
        {
            StopAutoSaveCoroutine();
            _saveCoroutine = StartCoroutine(AutoSaveCoroutine(period));
        }

        private void StopAutoSaveCoroutine()
        {
            if (_saveCoroutine != null)
            {
                StopCoroutine(_saveCoroutine);
                _saveCoroutine = null;
            }
        }

        /// <summary>
        /// Saves immediately, then again every period seconds (30 by default) until stopped.
        /// </summary>
        private IEnumerator AutoSaveCoroutine(float period)
        {
            while (true)
            {
                SaveGame();
                yield return new WaitForSeconds(period);
            }
        }
    }
}
