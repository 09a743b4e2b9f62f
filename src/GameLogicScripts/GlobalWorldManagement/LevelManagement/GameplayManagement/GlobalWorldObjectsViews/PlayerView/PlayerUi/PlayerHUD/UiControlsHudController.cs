/*
 * Shows the player controls panel only while the controls HUD mode is Character and keeps it
 * hidden in every other mode. The constructor creates the panel through DisplayManager, hides it
 * and starts in Off before subscribing to UI mode changes. After that, ReceiveUiEvent drives
 * SetControlsMode. The panel gets per-frame updates only in Character mode, and OnManualDestroy
 * unsubscribes and destroys it.
 */
using System;

using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;

using CoreScripts.DisplayManagement;
using HighlightingSystem;
using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;


namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD
{
    public class UiControlsHudController : UiPanelsControllerBase, IUiEventSubscriber
    {
        private ControlsHudMode _currentMode;

        private UiPlayerControlsPanel _playerControlsPanel;

        public UiControlsHudController() : base()
        {
            // Hidden right after creation so the panel matches the starting Off mode.
            _playerControlsPanel = DisplayManager.Instance.ShowPanelView(PanelsNames.PlayerControlsPanel) as UiPlayerControlsPanel;
            _playerControlsPanel.Hide();

            _currentMode = ControlsHudMode.Off;
            UiEventsBroadcaster.Instance.Subscribe(UiEventType.UiModeChange, this);
        }

        protected override void OnManualUpdate(float deltaTime)
        {
            // A hidden panel gets no per-frame updates.
            if (_currentMode == ControlsHudMode.Character)
            {
                _playerControlsPanel.ManualUpdate(deltaTime);
            }
        }

        public void SetControlsMode(ControlsHudMode controlsMode)
        {
            // Repeating the current mode changes nothing.
            if (_currentMode == controlsMode)
            {
                return;
            }

            // Hides only when leaving Character, because in every other mode the panel is already
            // hidden. Character → Off hides it; Off → another non-Character mode only changes the
            // field.
            if (_currentMode == ControlsHudMode.Character)
            {
                _playerControlsPanel.Hide();
            }

            this._currentMode = controlsMode;

            if (this._currentMode == ControlsHudMode.Character)
            {
                _playerControlsPanel.Show();
            }
        }

        public void ReceiveUiEvent(UiEventBase uiEvent)
        {
            if (uiEvent.MessageType == UiEventType.UiModeChange && uiEvent.MessageName == MessagesNames.ControlsHudMode)
            {
                UiModeChangeMessage changeMessage = uiEvent as UiModeChangeMessage;

                // A missing or foreign description becomes Off, which hides the panel if it was
                // shown.
                ControlsHudMode controlsMode = (changeMessage.ModeDescription is ControlsHudMode) ? (ControlsHudMode)changeMessage.ModeDescription : ControlsHudMode.Off;
                this.SetControlsMode(controlsMode);
            }
        }

        protected override void OnManualDestroy()
        {
            UiEventsBroadcaster.Instance.Unsubscribe(UiEventType.UiModeChange, this);
            _playerControlsPanel.ManualDestroy();
        }
    }
}
