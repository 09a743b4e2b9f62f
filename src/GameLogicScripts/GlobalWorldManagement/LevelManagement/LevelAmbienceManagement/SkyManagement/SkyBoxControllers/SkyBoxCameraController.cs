/*
 * Makes the skybox camera copy the player camera's rotation, which arrives through the UI event
 * broadcaster. It subscribes in Awake and unsubscribes in OnDestroy.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.LevelAmbienceManagement.SkyManagement.SkyBoxControllers
{
    public class SkyBoxCameraController : MonoBehaviour, IUiEventSubscriber
    {
        private Transform _cachedTransform;

        #region Unity methods

        private void Awake()
        {
            _cachedTransform = transform;
            UiEventsBroadcaster.Instance.Subscribe(UiEventType.PlayerCameraRotationChange, this);
        }

        public void ReceiveUiEvent(UiEventBase uiEvent)
        {
            // The cast unboxes CustomData and throws unless the event carries a boxed Quaternion.
            _cachedTransform.rotation = (Quaternion) uiEvent.CustomData;
        }

        private void OnDestroy()
        {
            UiEventsBroadcaster.Instance.Unsubscribe(UiEventType.PlayerCameraRotationChange, this);
        }

        #endregion
    }
}
