/*
 * Owns the info log text panel and shows or hides it according to the common HUD mode, which
 * arrives as UI mode-change events. The constructor creates the panel through DisplayManager,
 * forces it into the Off state and subscribes. From then on ReceiveUiEvent feeds SetHudMode.
 * OnManualUpdate forwards every frame to the panel whatever the mode, and OnManualDestroy
 * unsubscribes and destroys the panel.
 */
using System;

using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;

using CoreScripts.DisplayManagement;
using HighlightingSystem;
using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;


namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD
{
    public class UiCommonHudCotroller : UiPanelsControllerBase, IUiEventSubscriber
    {
        private UiInfoLogTextPanel _infoLogTextPanel;

        private CommonHudMode _currentMode;

        public UiCommonHudCotroller() : base()
        {
            _infoLogTextPanel = DisplayManager.Instance.ShowPanelView(PanelsNames.InfoLogTextPanel) as UiInfoLogTextPanel;

            // Starting from Full rather than Off lets the following SetHudMode(Off) pass the
            // same-mode check, so it really hides the panel.
            _currentMode = CommonHudMode.Full;
            SetHudMode(CommonHudMode.Off);
            UiEventsBroadcaster.Instance.Subscribe(UiEventType.UiModeChange, this);
        }

        protected override void OnManualUpdate(float deltaTime)
        {
            _infoLogTextPanel.ManualUpdate(deltaTime);
        }

        private void SetHudMode(CommonHudMode commonHudMode)
        {
            // Repeated events for the current mode change nothing.
            if (_currentMode == commonHudMode)
            {
                return;
            }

            _currentMode = commonHudMode;

            // Off and OptionsOnly hide the log panel; OptionsAndLog and Full show it.
            if (_currentMode == CommonHudMode.Off)
            {
                _infoLogTextPanel.Hide();
            }
            else if (_currentMode == CommonHudMode.OptionsOnly)
            {
                _infoLogTextPanel.Hide();
            }
            else if (_currentMode == CommonHudMode.OptionsAndLog)
            {
                _infoLogTextPanel.Show();
            }
            else if (_currentMode == CommonHudMode.Full)
            {
                _infoLogTextPanel.Show();
            }
        }

        public void ReceiveUiEvent(UiEventBase uiEvent)
        {
            if (uiEvent.MessageType == UiEventType.UiModeChange && uiEvent.MessageName == MessagesNames.CommonHudMode)
            {
                UiModeChangeMessage changeMessage = uiEvent as UiModeChangeMessage;

                // A missing or foreign mode description falls back to Off, which hides the panel.
                CommonHudMode commonHudMode = (changeMessage.ModeDescription is CommonHudMode) ? (CommonHudMode)changeMessage.ModeDescription : CommonHudMode.Off;
                this.SetHudMode(commonHudMode);
            }
        }

        protected override void OnManualDestroy()
        {
            UiEventsBroadcaster.Instance.Unsubscribe(UiEventType.UiModeChange, this);
            _infoLogTextPanel.ManualDestroy();
        }
    }
}
