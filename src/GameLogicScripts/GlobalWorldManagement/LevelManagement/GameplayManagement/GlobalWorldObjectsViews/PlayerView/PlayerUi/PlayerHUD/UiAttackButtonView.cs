/*
 * Runs the attack button, whose icon follows the player's controls mode. From initialize until
 * destroy it listens for UI mode-change events and swaps the icon sprite whenever a
 * PlayerControlsMode arrives.
 */
using System;

using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.ButtonsUi;

using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD
{
    public class UiAttackButtonView : UiButtonController, IUiEventSubscriber
    {
        protected override void OnInitialize()
        {
            UiEventsBroadcaster.Instance.Subscribe(UiEventType.UiModeChange, this);
        }

        public void ReceiveUiEvent(UiEventBase uiEvent)
        {
            // HUD mode changes share this event type, so the message name is what selects
            // controls-mode changes.
            if (uiEvent.MessageType == UiEventType.UiModeChange && uiEvent.MessageName == MessagesNames.PlayerControlsMode)
            {
                UiModeChangeMessage changeMessage = uiEvent as UiModeChangeMessage;

                // A mode description of any other type is ignored, and the current icon stays.
                if (changeMessage.ModeDescription is PlayerControlsMode)
                {
                    PlayerControlsMode controlsMode = (PlayerControlsMode)changeMessage.ModeDescription;
                    UpdateIconView(controlsMode);
                }
            }
        }

        private void UpdateIconView(PlayerControlsMode controlsMode)
        {
            // Only MeleeItem gets the hatchet icon; empty hands, construction items and every
            // other mode show the punch icon.
            if (controlsMode == PlayerControlsMode.EmptyHands)
            {
                this.SetIconSprite("action_punch_icon");
            }
            else if (controlsMode == PlayerControlsMode.MeleeItem)
            {
                this.SetIconSprite("action_hatchet_icon");
            }
            else if (controlsMode == PlayerControlsMode.ConstructionItem)
            {
                this.SetIconSprite("action_punch_icon");
            }
            else
            {
                this.SetIconSprite("action_punch_icon");
            }
        }

        private void OnDestroy()
        {
            UiEventsBroadcaster.Instance.Unsubscribe(UiEventType.UiModeChange, this);
        }
    }
}
