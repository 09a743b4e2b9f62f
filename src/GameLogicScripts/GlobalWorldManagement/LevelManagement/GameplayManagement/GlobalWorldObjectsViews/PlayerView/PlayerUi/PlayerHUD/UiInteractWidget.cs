/*
 * Shows the interaction hint title and a progress bar for the object the player is interacting
 * with, driven by InteractWithObject UI events. A show-hint event enables the widget with its
 * title and hides the bar. Progress events reveal and fill the bar, and a hide-hint event disables
 * the widget again. The widget starts disabled and stays subscribed until OnManualDestroy.
 */
using System;

using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD
{
    public class UiInteractWidget : UiBaseWidgetView
                                  , IUiEventSubscriber
    {
        [UnityEngine.SerializeField]
        private UILabel _title;

        [UnityEngine.SerializeField]
        private UISprite _background;

        [UnityEngine.SerializeField]
        private UISprite _progress;

        protected override void OnInitialize()
        {
            UiEventsBroadcaster.Instance.Subscribe(UiEventType.InteractWithObject, this);
            this.Disable(false);
        }

        public void ReceiveUiEvent(UiEventBase uiEvent)
        {
            if (uiEvent.MessageType == UiEventType.InteractWithObject)
            {
                if (uiEvent.MessageName == MessagesNames.UpdateInteractProgress)
                {
                    _progress.enabled = true;
                    _background.enabled = true;
                    // Progress is clamped to 0..1 and also used as alpha, so the bar fades in as
                    // it fills: 0.3 gives 30% fill at alpha 0.3, and 1.4 is clamped to full.
                    _progress.fillAmount = UnityEngine.Mathf.Clamp01((float)(uiEvent.CustomData));
                    _progress.alpha = _progress.fillAmount;
                }

                if (uiEvent.MessageName == MessagesNames.ShowInteractionHint)
                {
                    Enable();
                    _title.text = (string)(uiEvent.CustomData);
                    // The progress parts stay hidden until the first progress event for this hint.
                    _progress.enabled = false;
                    _background.enabled = false;
                }
                else if (uiEvent.MessageName == MessagesNames.HideInteractionHint)
                {
                    Disable(false);
                }
            }
        }

        protected override void OnManualDestroy()
        {
            UiEventsBroadcaster.Instance.Unsubscribe(UiEventType.InteractWithObject, this);

        }
    }
}
