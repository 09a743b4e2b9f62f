/*
 * Unity view of the player that mirrors a GlobalPlayerController model. Initialize builds the
 * view's helper controllers in a fixed order and subscribes to the model's broadcaster; after that
 * the model drives the view through OnNewMessage with per-frame updates, destruction, death and
 * respawn. Each ManualUpdate advances movement and equipment, writes the resulting transform back
 * into the model, then updates camera effects and room tracking. ManualDestroy unsubscribes, tears
 * down the helpers and destroys the GameObject.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.ModelViewEvent;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.SoundManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement.WorkQuestsManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerViewComponents;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView
{
    public class PlayerViewController : MonoBehaviour, IModelViewSubscriber
    {
        public GlobalPlayerController GlobalPlayer { get; private set; }
        public Transform CachedTransform { get; private set; }
        public PlayerCameraFxController PlayerCameraFxController { get; private set; }
        public PlayerControlsAdapter PlayerControls { get; private set; }
        public PlayerMovementController PlayerMovementController { get; private set; }
        public PlayerWorldInteractionController  WorldInteractionController { get; protected set; }
        public PlayerEquipmentViewController  PlayerEquipmentViewController { get; private set; }
        public PlayerRoomController PlayerRoomController { get; private set; }
        public PlayerRespawnController PlayerRespawnController { get; private set; }
        
        public bool Initialized { get; private set; }

        /// <summary>
        /// Order matters here. CachedTransform must exist before LinkToGlobalPlayer writes into it,
        /// and PlayerCameraFxController must be built before PlayerWorldInteractionController,
        /// whose constructor reads it. Initialized is set last, so update messages that arrive
        /// after the model subscription but before setup finishes are ignored by ManualUpdate.
        /// </summary>
        public void Initialize(GlobalPlayerController globalPlayer)
        {
            CachedTransform = transform;
            
            LinkToGlobalPlayer(globalPlayer);
            PlayerMovementController = gameObject.GetComponent<PlayerMovementController>();
            PlayerMovementController.Initialize();
            
            PlayerCameraFxController = new PlayerCameraFxController(this);
            
            WorldInteractionController = new PlayerWorldInteractionController(this);
            
            PlayerEquipmentViewController = gameObject.GetComponentInChildren<PlayerEquipmentViewController>();
            PlayerEquipmentViewController.Initialize();
            
            PlayerControls = new PlayerControlsAdapter(this);
            PlayerControls.ConnectToControlsInput();
            
            PlayerRespawnController = new PlayerRespawnController(this);
            
            PlayerRoomController = new PlayerRoomController(){};
            PlayerRoomController.Initialize(this);

            PlaceOnDefaultPosition();
            
            Initialized = true;
        }
        
        private void LinkToGlobalPlayer(GlobalPlayerController globalPlayer)
        {
            GlobalPlayer = globalPlayer;
            // Copies the model's stored position and rotation. The position is later overwritten
            // by PlaceOnDefaultPosition at the end of Initialize, while the rotation is kept.
            CachedTransform.localPosition = GlobalPlayer.LocalPosition;
            CachedTransform.localEulerAngles = GlobalPlayer.LocalRotation;
            
            GlobalPlayer.ModelViewEventBroadcaster.Subscribe(this);
        }
        
        /// <summary>
        /// Dispatches model messages by name and ignores unknown types. The on_manual_update body
        /// must be a boxed float, because the unboxing cast throws InvalidCastException for any
        /// other type, including a boxed double.
        /// </summary>
        public void OnNewMessage(IModelViewEventBroadcaster model, string type, object body = null)
        {
            if (type == "on_manual_update")
            {
                ManualUpdate((float)body);
            }
            else if (type == "on_manual_destroy")
            {
                ManualDestroy();
            }
            else if (type == "on_player_death")
            {
                OnDeath();
            }
            else if (type == "on_player_respawn")
            {
                OnRespawn();
            }
        }

        public void OnDamaged()
        {
            SoundManager.Instance.PlayGameFx("player_hurt");
            UiEventsBroadcaster.Instance.Publish(UiEventType.ShowPlayerDamageFx,
                new UiEventBase(UiEventType.ShowPlayerDamageFx, "OnPlayerDamageFx"));
        }

        public void OnDeath()
        {
            // Locks movement completely; OnRespawn is what releases the lock.
            PlayerMovementController.LockState = PlayerLockState.FullLock;
            PlayerCameraFxController.ShowDeathAnimation();
        }

        public void OnRespawn()
        {
            PlayerCameraFxController.ResetCameraRotation();
            LockMovement(false);
            PlaceOnDefaultPosition();
        }
        
        /// <summary>
        /// Movement and equipment run before the model is updated, so the model receives this
        /// frame's final position and rotation; camera effects and room tracking follow.
        /// </summary>
        protected void ManualUpdate(float deltaTime)
        {
            if (Initialized == false)
            {
                return;
            }

            PlayerMovementController.ManualUpdate(deltaTime);
            PlayerEquipmentViewController.ManualUpdate(deltaTime);
            
            GlobalPlayer.UpdateLocalPosition(CachedTransform.position, CachedTransform.localEulerAngles);
            
            PlayerCameraFxController.ManualUpdate(deltaTime);
            
            PlayerRoomController.ManualUpdate(deltaTime);
        }

        public void LockMovement(bool enableLock)
        {
            // true maps to FullLock and false to NotLocked; no other lock state can be set through
            // this method.
            PlayerMovementController.LockState = enableLock == true ? PlayerLockState.FullLock : PlayerLockState.NotLocked;
        }
        
        public void PlaceOnDefaultPosition()
        {
            // Sets the world position, not the local one, to the current location's respawn point
            // and leaves rotation unchanged.
            CachedTransform.position = GlobalPlayer.GetWorldController().GameLocationManager.CurrentLocation.RespawnPosition;
        }

        public void ManualDestroy()
        {
            // Unsubscribing first stops the model from sending further messages to a view that is
            // being torn down.
            GlobalPlayer.ModelViewEventBroadcaster.Unsubscribe(this);
            
            PlayerEquipmentViewController.ManualDestroy();
            WorldInteractionController.ManualDestroy();
            PlayerCameraFxController.ManualDestroy();
            PlayerControls.DisconnectFromControlsInput();
            // The respawn controller is removed from the PlayerEvents topic here directly.
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, PlayerRespawnController);

            // Unity's Destroy takes effect at the end of the current frame, after this method
            // returns.
            Destroy(gameObject);
        }
    }
}
