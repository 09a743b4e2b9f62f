/*
 * Tracks a dirty target in the player's line of sight and cleans it while interaction is on, with
 * a looping "broom" sound. A countdown timer throttles a centre-camera raycast that only accepts
 * objects with the Dirty flag. Each interacting frame advances the target, publishes progress, and
 * finishes the target at 1 or more. SetInteractiveObject is the single point where the target
 * changes: it stops the sound and cancels the old target, starts the sound and interaction for a
 * new one, and publishes a localized hint or a hide message.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.SoundManagement;
using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive.InteractiveTypes;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ToolControllers
{
    public class MopToolController : ToolBaseController
    {
        /// <summary>
        /// Seconds until the next raycast: 0.25 while interacting, 0.5 otherwise.
        /// </summary>
        private float _timer;
        
        private bool _isInteractState;

        private GameObject _lineOfSightGameObject;
        private IBaseWorldInteractiveObject _lineOfSightWorldInteractiveObject;
        /// <summary>
        /// Prevents starting the looping "broom" effect twice. Each path that stops the effect also
        /// sets this back to false.
        /// </summary>
        private bool _isSoundPlaying;
        

        protected override void OnManualUpdate(float delta)
        {
            _timer -= delta;

            if (_timer <= 0f)
            {
                _timer = _isInteractState ? 0.25f : 0.5f;

                UpdateLineOfSightGameObject();
            }

            // The Equals(null) check also rejects a target whose Unity object was destroyed while
            // the interface reference remained.
            if (_isInteractState && _lineOfSightWorldInteractiveObject != null &&
                !_lineOfSightWorldInteractiveObject.Equals(null))
            {
                var percent = _lineOfSightWorldInteractiveObject.Interact(delta);
                
                UiEventsBroadcaster.Instance.Publish(UiEventType.InteractWithObject, new UiEventBase
                    (UiEventType.InteractWithObject, "UpdateInteractProgress", percent));
                
                if (percent >= 1)
                {
                    // The sound is stopped before finishing. The SetInteractiveObject call after
                    // FinishInteract still calls CancelInteract on the finished object and hides
                    // the hint.
                    SoundManager.Instance.StopGameFx("broom", 0f);
                    _isSoundPlaying = false;
                    _lineOfSightWorldInteractiveObject.FinishInteract();
                    SetInteractiveObject(null, null);
                }
            }
        }

        public void SetInteractState(bool interactState)
        {
            // With the timer at 0, the next update raycasts immediately, so turning interaction on
            // starts cleaning whatever is in view without a 0.5-second delay.
            _isInteractState = interactState;
            SetInteractiveObject(null, null);
            _timer = 0;
        }
        
        private void SetInteractiveObject(GameObject go, IBaseWorldInteractiveObject interactiveObject)
        {
            // Any previous live target has its sound stopped and its interaction cancelled before
            // being replaced, even when the replacement is null.
            if (_lineOfSightWorldInteractiveObject != null && !_lineOfSightWorldInteractiveObject.Equals(null))
            {
                SoundManager.Instance.StopGameFx("broom", 0f);
                _isSoundPlaying = false;
                _lineOfSightWorldInteractiveObject.CancelInteract();
            }
            
            _lineOfSightGameObject = go;
            _lineOfSightWorldInteractiveObject = interactiveObject;
            
            if (_lineOfSightWorldInteractiveObject != null)
            {
                if (_isInteractState)
                {
                    if (!_isSoundPlaying)
                    {
                        SoundManager.Instance.PlayGameFxForced("broom", 0, 0.5f, true);  
                        _isSoundPlaying = true;
                    }
                    
                    // The cleaning rate comes from the selected item's InteractionCoefficient, and
                    // the Dirty flag is passed as the interaction type.
                    _lineOfSightWorldInteractiveObject.StartInteract(SelectedItem.HandyToolsProperties.InteractionCoefficient, 
                        (int) InteractiveType.Dirty);
                }
                
                // The hint key is run through Localization.Get before publishing, so the UI
                // receives display text rather than the key.
                UiEventsBroadcaster.Instance.Publish(
                    UiEventType.InteractWithObject, 
                    new UiEventBase(UiEventType.InteractWithObject, "ShowInteractionHint", Localization.Get(_lineOfSightWorldInteractiveObject.Hint)));
            }
            else
            {
                UiEventsBroadcaster.Instance.Publish(UiEventType.InteractWithObject, new UiEventBase(UiEventType.InteractWithObject, "HideInteractionHint", null));
            }
        }
        
        private void UpdateLineOfSightGameObject()
        {
            if (PlayerWorldInteractionController.RaycastInCenterCameraIgnorePlayer(out var hit, 5, -5, QueryTriggerInteraction.UseGlobal) 
                && hit.collider != null)
            {
                // Looking at the same object keeps the current interaction and sound running
                // instead of restarting them.
                if (hit.collider.gameObject == _lineOfSightGameObject)
                {
                    return;
                }
                
                // Only colliders with an interactive component whose InteractiveType mask has the
                // Dirty bit set become targets. Any other hit, or a miss, clears the target.
                if (hit.collider.GetComponent<IBaseWorldInteractiveObject>() is { } worldInteractiveObject 
                    && (worldInteractiveObject.InteractiveType & (int) InteractiveType.Dirty) != 0)
                {
                    SetInteractiveObject(hit.collider.gameObject, worldInteractiveObject);
                    
                    return;
                }
            }

            SetInteractiveObject(null, null);
        }
    }
}
