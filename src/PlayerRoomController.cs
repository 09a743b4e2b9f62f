/*
 * Works out which room the player stands in by casting a ray straight down from the player's
 * position, at most every half second, and announces each change on the house events topic.
 * Initialize must supply the player view before the first ManualUpdate, which runs a check at once
 * because the timer starts at zero.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.
    PlayerLocationManagement.WorkManagement.WorkQuestsManagement
{
    public class PlayerRoomController
    {
        public RoomController CurrentRoomController { get; private set; }

        private PlayerViewController _playerViewController;
        /// <summary>
        /// Reused for every check; only its origin moves, and the direction stays down.
        /// </summary>
        private Ray _downRay = new Ray(Vector3.zero, Vector3.down);
        
        private float _timer;

        /// <summary>
        /// A layer mask with only bit 9 set, so the ray hits colliders on layer 9 alone.
        /// </summary>
        private const int RaycastLayer = 1 << 9;
        
        public PlayerRoomController()
        {
            
        }

        public void Initialize(PlayerViewController playerViewController)
        {
            _playerViewController = playerViewController;
        }
        
        public void ManualUpdate(float deltaTime)
        {
            _timer -= deltaTime;

            if (_timer <= 0)
            {
                // Resets to a fixed 0.5 s instead of carrying the overshoot over, so a long frame
                // does not trigger extra checks.
                _timer = 0.5f;
                CheckPlayerRoom();
            }
        }

        private void CheckPlayerRoom()
        {
            _downRay.origin = _playerViewController.CachedTransform.position;

            // Hits only within 3 units below the player and ignores trigger colliders.
            if (Physics.Raycast(_downRay, out RaycastHit hit, 3f, RaycastLayer,
                QueryTriggerInteraction.Ignore))
            {
                // Assumes every collider hit on that layer carries a FloorController.
                FloorController floorController = hit.collider.GetComponent<FloorController>();

                // Publishes only on a change, so staying in one room sends a single message.
                if (CurrentRoomController != floorController.ParentRoom)
                {
                    CurrentRoomController = floorController.ParentRoom;
                    EventBus.Instance.Publish(Topic.HouseEvents,
                        new BaseEventBusMessage(Topic.HouseEvents, "PlayerCurrentRoomChanged", CurrentRoomController));
                }
            }
            else
            {
                // Losing the floor clears the room and announces null once, until a floor is hit
                // again.
                if (CurrentRoomController != null)
                {
                    CurrentRoomController = null;
                    EventBus.Instance.Publish(Topic.HouseEvents,
                        new BaseEventBusMessage(Topic.HouseEvents, "PlayerCurrentRoomChanged", CurrentRoomController));
                }
            }
        }
    }
}
