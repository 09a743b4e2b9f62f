/*
 * Owns a level's ambient sound and nature managers, drives them each frame and rolls for rain when
 * game time reports night. The constructor builds both managers and subscribes to game time
 * updates. ManualDestroy tears them down and unsubscribes, so the two calls must be paired.
 * ReceiveMessage filters for the night state and passes the month data to OnNewDayStart, which may
 * queue a rain event on the weather manager.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using GameLogicScripts.GameDataManagement.EventBusMessages;
using GameLogicScripts.GlobalWorldManagement.GlobalAmbienceManagement.DateTimeManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.LevelAmbienceManagement.SkyManagement.WeatherManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.LevelAmbienceManagement.SoundAmbienceManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.LevelAmbienceManagement.TemperatureManagement;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.LevelAmbienceManagement
{
    /* класс, отвечающий за все управление облаками, водой, ветром и погодой*/
    public class LevelAmbienceManager : ISubscriber
    {
        public LevelAmbienceManager()
        {
            AmbientSoundManager = new LevelAmbientSoundsManager();

            NatureAmbienceManager = new NatureAmbienceManager(this);

            EventBus.Instance.Subscribe(Topic.GameTimeStateUpdate, this);
        }


        public LevelAmbientSoundsManager AmbientSoundManager { get; private set; }

        public NatureAmbienceManager NatureAmbienceManager { get; private set; }


        /// <summary>
        /// Called by the owner with the frame time; the sound manager is updated before nature.
        /// </summary>
        public void ManualUpdate(float deltaTime)
        {
            /* update unity values on each level's scene */

            AmbientSoundManager.ManualUpdate(deltaTime);

            if (NatureAmbienceManager != null)
            {
                NatureAmbienceManager.ManualUpdate(deltaTime);
            }
        }


        /* making random weather events for each day*/
        private void OnNewDayStart(MonthData monthData)
        {
            if (NatureAmbienceManager == null || monthData == null)
            {
                return;
            }

            // RainChance is read as a percentage: with 30, the 0 to 100 roll falls below it about
            // 30% of the time.
            if (Random.Range(0, 100f) < monthData.RainChance && NatureAmbienceManager.WeatherManager != null)
            {
                NormalRainWeatherEvent rainEvent = new NormalRainWeatherEvent();
                // Start falls between 0.1 and 0.6 of the day cycle. The int ranges exclude their
                // upper bound, so ramp-up and ramp-down last 30 to 59 in-game minutes and the full
                // phase 120 to 239.
                rainEvent.Initialize(Random.Range(0.1f, 0.6f), Random.Range(30, 60), Random.Range(120, 240),
                    Random.Range(30, 60));
                // AddWeatherEvent replaces any event already held.
                NatureAmbienceManager.WeatherManager.AddWeatherEvent(rainEvent);
            }
        }


        #region ISubscriber

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if (baseMessage.MessageType == Topic.GameTimeStateUpdate)
            {
                GameTimeStateUpdateMessage message = baseMessage as GameTimeStateUpdateMessage;

                // A message of another type fails the cast, gives null and is skipped; each
                // night-state message of this topic triggers one roll.
                if (message != null && message.CurrentDayState == GameTimeController.DayState.Night)
                {
                    OnNewDayStart(message.CurrentMonthData);
                }
            }
        }

        #endregion

        public void ManualDestroy()
        {
            if (AmbientSoundManager != null)
            {
                AmbientSoundManager.ManualDestroy();
            }

            NatureAmbienceManager.ManualDestroy();
            
            // Unsubscribing stops the event bus from calling back into this manager after its
            // children are torn down.
            EventBus.Instance.Unsubscribe(Topic.GameTimeStateUpdate, this);
        }
    }
}
