/*
 * Handles "Respawn" player events by moving the player to the default position, at most once per
 * 120 seconds. The constructor subscribes to the player topic. Inside the cooldown, a localized
 * log message shows the seconds left instead.
 */
using System;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerViewComponents
{
    public class PlayerRespawnController : ISubscriber
    {
        /// <summary>
        /// This starts at DateTime's default minimum value, so the first respawn always passes the
        /// cooldown.
        /// </summary>
        private DateTime _lastRespawnTime;
        private PlayerViewController _player;

        public PlayerRespawnController(PlayerViewController playerViewController)
        {
            _player = playerViewController;
            EventBus.Instance.Subscribe(Topic.PlayerEvents, this);
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if (baseMessage.MessageType == Topic.PlayerEvents && baseMessage.MessageName == "Respawn")
            {
                Respawn();
            }
        }

        private void Respawn()
        {
            var timeDifference = DateTime.Now.Subtract(_lastRespawnTime);
            // The comparison uses local wall-clock time, so a change to the system clock shifts
            // the cooldown.
            if (timeDifference.TotalSeconds > 120) //  So that you cannot spam dying.
            {
                _lastRespawnTime = DateTime.Now;
                _player.PlaceOnDefaultPosition();
            }
            else
            {
                // The remaining time is rounded up: 45.2 seconds after the last respawn, the
                // message shows CeilToInt(74.8) = 75.
                var showText = string.Format(Localization.Get("respawn_time_info"), Mathf.CeilToInt((float)(120 - timeDifference.TotalSeconds)));
                UiEventsBroadcaster.Instance.Publish(UiEventType.ShowLogText, new UiShowLogTextMessage("ShowLogText", showText));
            }
        }
    }
}
