/*
 * Tracks what the player is looking at and, while interaction is on, drives a nearby interactable
 * toward completion. A countdown timer throttles a centre-camera raycast that picks the current
 * target. On every frame in interact state, the target's Interact advances, progress is published
 * to the UI, and the target is finished once it reaches 1. SetInteractiveObject is the only place
 * the target changes: it cancels the old target, starts the new one if interacting, and shows or
 * hides the hint.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive.InteractiveTypes;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ToolControllers
{
    public class EmptyHandsToolController : ToolBaseController
    {
        /// <summary>
        /// Seconds until the next raycast. It is refilled to 0.25 while interacting and to 0.5
        /// otherwise.
        /// </summary>
        private float _timer;
        
        private bool _isInteractState;

        private GameObject _lineOfSightGameObject;
        private IBaseWorldInteractiveObject _lineOfSightWorldInteractiveObject;

        protected override void OnManualUpdate(float delta)
        {
            _timer -= delta;

            if (_timer <= 0f)
            {
                // At 60 frames per second this re-targets about every 15 frames while interacting
                // and every 30 frames otherwise.
                _timer = _isInteractState ? 0.25f : 0.5f;

                UpdateLineOfSightGameObject();
            }

            // The Equals(null) test catches a target whose Unity object has been destroyed, which
            // a plain "!= null" on the interface reference does not detect.
            if (_isInteractState && _lineOfSightWorldInteractiveObject != null &&
                !_lineOfSightWorldInteractiveObject.Equals(null))
            {
                var percent = _lineOfSightWorldInteractiveObject.Interact(delta);
                
                UiEventsBroadcaster.Instance.Publish(UiEventType.InteractWithObject, new UiEventBase
                    (UiEventType.InteractWithObject, "UpdateInteractProgress", percent));
                
                // Clearing right after FinishInteract still goes through SetInteractiveObject.
                // That means CancelInteract is also called on the finished object, and the hint is
                // hidden.
                if (percent >= 1)
                {
                    _lineOfSightWorldInteractiveObject.FinishInteract();
                    SetInteractiveObject(null, null);
                }
            }
        }

        /// <summary>
        /// Clearing the target and zeroing the timer makes the next update raycast at once. The
        /// target found is then started with StartInteract if interacting is now on.
        /// </summary>
        public void SetInteractState(bool interactState)
        {
            _isInteractState = interactState;
            SetInteractiveObject(null, null);
            _timer = 0;
        }
        
        private void SetInteractiveObject(GameObject go, IBaseWorldInteractiveObject interactiveObject)
        {
            if (_lineOfSightWorldInteractiveObject != null && !_lineOfSightWorldInteractiveObject.Equals(null))
            {
                _lineOfSightWorldInteractiveObject.CancelInteract();
            }
            
            _lineOfSightGameObject = go;
            _lineOfSightWorldInteractiveObject = interactiveObject;
            
            if (_lineOfSightWorldInteractiveObject != null)
            {
                if (_isInteractState)
                {
                    // Nearby targets are started with a fixed coefficient of 1, unlike the mop,
                    // which takes its coefficient from the item.
                    _lineOfSightWorldInteractiveObject.StartInteract(1f, (int) InteractiveType.Nearby);
                }
                
                ShowHint(true, _lineOfSightWorldInteractiveObject.Hint);
            }
            else
            {
                ShowHint(false);
            }
        }
        
        private void UpdateLineOfSightGameObject()
        {
            if (PlayerWorldInteractionController.RaycastInCenterCameraIgnorePlayer(out var hit, 5, -5, QueryTriggerInteraction.UseGlobal) 
                && hit.collider != null)
            {
                // If the ray hits the same object, the current target and its running interaction
                // are kept rather than restarted.
                if (hit.collider.gameObject == _lineOfSightGameObject)
                {
                    return;
                }
                
                // A hit counts only if the collider has a component implementing the interface and
                // the Nearby bit is set in its InteractiveType mask. Anything else clears the
                // target.
                if (hit.collider.GetComponent<IBaseWorldInteractiveObject>() is { } worldInteractiveObject 
                    && (worldInteractiveObject.InteractiveType & (int) InteractiveType.Nearby) != 0)
                {
                    SetInteractiveObject(hit.collider.gameObject, worldInteractiveObject);
                    
                    return;
                }
            }

            SetInteractiveObject(null, null);
        }
    }
}
