/*
 * Turns a quick tap of the player's use input into an interaction with the object at the center of
 * the camera view. The constructor subscribes to the PlayerEvents topic of the event bus, and
 * ReceiveMessage times the gap between a StartUse and the next StopUse message. A gap under 300 ms
 * casts a 1.5-unit ray through the viewport center and calls Use on an ICommonInteractiveObject
 * found on the hit collider's GameObject. ManualDestroy must be called to remove the subscription.
 */
using System;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.ModelViewEvent;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.CommonInteractiveObjects;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.Weapon;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerViewComponents
{
    public class PlayerWorldInteractionController : ISubscriber
    {
        /// <summary>
        /// Read once in the constructor, so the owning PlayerViewController must create its camera
        /// controller before this object.
        /// </summary>
        private readonly PlayerCameraFxController _playerCameraFxController;
        
        /// <summary>
        /// Starts as DateTime.MinValue, so a StopUse with no earlier StartUse yields a huge gap and
        /// triggers nothing.
        /// </summary>
        private DateTime _startUseTime;
        
        private const int _useTresholdInMs = 300;
        
        public PlayerWorldInteractionController(PlayerViewController playerViewController)
        {
            _playerCameraFxController = playerViewController.PlayerCameraFxController;
            EventBus.Instance.Subscribe(Topic.PlayerEvents, this);
        }
        
        
        public bool RaycastInCenterCameraIgnorePlayer(out RaycastHit hitInfo, float dist = 5f, int layerMask = -5, QueryTriggerInteraction triggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var cam = _playerCameraFxController.PlayerCamera.GetCamera();
            if (cam != null)
            {
                // Viewport (0.5, 0.5) is the middle of the screen, so the ray follows the camera's
                // line of sight.
                var ray = cam.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
                var res = RaycastIgnorePlayer(ray, out hitInfo, dist, layerMask, triggerInteraction);
                return res;
            }

            // With no camera, a miss is reported with an empty hit.
            hitInfo = new RaycastHit();
            return false;
        }
        
        public bool RaycastIgnorePlayer(Ray ray, out RaycastHit hitInfo, float dist, int layerMask, QueryTriggerInteraction triggerInteraction)
        {
            return Physics.Raycast(ray, out hitInfo, dist, layerMask, triggerInteraction);
        }

        public void ManualDestroy()
        {
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);
        }
        
        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if (baseMessage.MessageName == "StartUse")
            {
                _startUseTime = DateTime.Now;
            }
            else if (baseMessage.MessageName == "StopUse")
            {
                // Wall-clock milliseconds since the press. For example, StartUse at 10.000 s and
                // StopUse at 10.200 s give 200, which is under the threshold, so the use fires.
                var diff = DateTime.Now.Subtract(_startUseTime).TotalMilliseconds;

                if (diff < _useTresholdInMs)
                {
                    RaycastHit hit;
                    hit = new RaycastHit();
                    var raycastRes = RaycastInCenterCameraIgnorePlayer(out hit, 1.5f);
                    if (raycastRes == true)
                    {
                        var targetObject = hit.collider.gameObject;
                        var interactiveObject = targetObject.GetComponent<ICommonInteractiveObject>();
                        if (interactiveObject != null)
                        {
                            interactiveObject.Use();
                        }
                    }
                }

                // Reset after every release, so a repeated StopUse without a new StartUse is
                // measured from this moment.
                _startUseTime = DateTime.Now;
            }
        }
    }
}
