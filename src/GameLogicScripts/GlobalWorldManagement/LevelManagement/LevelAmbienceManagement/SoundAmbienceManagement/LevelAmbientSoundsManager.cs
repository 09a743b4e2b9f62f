/*
 * Polls the player's sound zone on a five-second timer during level updates and passes it to the
 * global sound ambience manager. When constructed it subscribes to player events on the event bus.
 * ManualDestroy resets the ambience to None and unsubscribes, so it has to be called before the
 * instance is dropped.
 */
using GameLogicScripts.GlobalWorldManagement.GlobalAmbienceManagement.SoundAmbienceManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView;
using UnityEngine;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.LevelAmbienceManagement.SoundAmbienceManagement
{
    public class LevelAmbientSoundsManager : ISubscriber
    {
        private PlayerViewController _player;
        private float _refreshTimer;
        private const float RAYCAST_OFFSET = 40f;

        public LevelAmbientSoundsManager()
        {
            EventBus.Instance.Subscribe(Topic.PlayerEvents, this);
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            
        }

        public void ManualUpdate(float deltaTime)
        {
            // The player is read again on every update, so nothing happens while no player exists.
            _player = LevelManager.Instance.GameplayManager.Player;
            if (_player == null) return;
            
            // _refreshTimer starts at 0, so the first update that has a player and a positive
            // delta goes below zero and refreshes at once. After that a refresh happens about
            // every 5 seconds, which is roughly every 300 frames at 60 fps.
            _refreshTimer -= deltaTime;
            if (_refreshTimer < 0)
            {
                _refreshTimer = 5f;
                PlayerSoundZone currentZone = CheckPlayerPlace();
                SoundAmbienceManager.Instance.ChangeAmbientSoundState(currentZone);
            }
        }
        
        private PlayerSoundZone CheckPlayerPlace()
        {
            return PlayerSoundZone.None;
        }
        
        public void ManualDestroy()
        {
            // The ambience is reset before unsubscribing, so no level zone is left active once the
            // level is torn down.
            SoundAmbienceManager.Instance.ChangeAmbientSoundState(PlayerSoundZone.None);
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);
        }
    }
}
