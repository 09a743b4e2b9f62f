/*
 * Hides the crosshair while an interaction is in progress. It shows the crosshair again when the
 * progress reaches either end or the interaction hint goes away. It listens for InteractWithObject
 * events from initialize until the object is destroyed.
 */
using System;

using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD
{
    public class UiCrosshairView : UiBaseWidgetView
                                 , IUiEventSubscriber
    {
        [UnityEngine.SerializeField]
        private UISprite _crosshairSprite;

        protected override void OnInitialize()
        {
            UiEventsBroadcaster.Instance.Subscribe(UiEventType.InteractWithObject, this);
        }

        public void ReceiveUiEvent(UiEventBase uiEvent)
        {
            if (uiEvent.MessageType == UiEventType.InteractWithObject)
            {
                if (uiEvent.MessageName == MessagesNames.UpdateInteractProgress)
                {
                    // CustomData must be a boxed float, or the unboxing throws. The crosshair
                    // shows below 0.01 and above 0.99: 0.005 and 1.0 show it, 0.5 hides it.
                    bool activeState = (float)(uiEvent.CustomData) < 0.01f || (float)(uiEvent.CustomData) > 0.99f;
                    _crosshairSprite.gameObject.SetActive(activeState);
                }
                else if (uiEvent.MessageName == MessagesNames.HideInteractionHint)
                {
                    _crosshairSprite.gameObject.SetActive(true);
                }
            }
        }

        private void OnDestroy()
        {
            UiEventsBroadcaster.Instance.Unsubscribe(UiEventType.InteractWithObject, this);
        }
    }
}
