/*
 * Groups the character control widgets (interaction hint, crosshair, joystick, quick inventory)
 * with the jump button. Initialize starts each child and links the jump button back to this view,
 * and a jump click becomes a JumpButtonClicked UI event. OnManualDestroy passes destruction on to
 * the interact, crosshair and quick inventory widgets.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.ButtonsUi;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD
{
    public class UiCommonPlayerControlsView : UiBaseWidgetView, IUiButtonLinkedView
    {
        [UnityEngine.SerializeField]
        private UiInteractWidget _interactWidget;

        [UnityEngine.SerializeField]
        private UiCrosshairView _crosshairView;

        [UnityEngine.SerializeField]
        private UiJoystickController _uiJoystickController;

        [UnityEngine.SerializeField]
        private UiButtonController _jumpButton;

        [UnityEngine.SerializeField]
        private UiQuickInventoryWidget _uiQuickInventoryWidget;

        #region LogicMethods

        protected override void OnInitialize()
        {
            _jumpButton.Initialize(this);
            _interactWidget.Initialize();
            _crosshairView.Initialize();
            _uiJoystickController.Initialize();
            _uiQuickInventoryWidget.Initialize();
        }

        public void ButtonClicked(UiButtonController button)
        {
            if (button == _jumpButton)
            {
                this.OnJumpButtonClicked();
            }
        }

        /// <summary>
        /// Jump reacts to clicks only; press changes are ignored.
        /// </summary>
        public void ButtonPressed(UiButtonController button, bool pressed)
        {
        }

        #endregion

        private void OnJumpButtonClicked()
        {
            // The event carries a message name and no payload; the jump itself is left to whoever
            // listens.
            UiEventsBroadcaster.Instance.Publish(UiEventType.UiButtonClicked, new UiEventBase(UiEventType.UiButtonClicked, MessagesNames.JumpButtonClicked));
        }

        protected override void OnManualDestroy()
        {
            _interactWidget.ManualDestroy();
            _crosshairView.ManualDestroy();
            _uiQuickInventoryWidget.ManualDestroy();
        }
    }
}
