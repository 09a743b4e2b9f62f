/*
 * Links the HUD action buttons (use, right-hand use, inventory, PDA, options) to the events they
 * raise, and couples the resource income widget to log-text events. Initialize passes this view to
 * each button, so clicks come back through ButtonClicked and press changes through ButtonPressed.
 * Clicks and presses go out on the UI event broadcaster. The exceptions are the PDA click, which
 * goes on the EventBus, and the options click, which opens a dialog through DisplayManager. The
 * ShowLogText subscription follows the widget's enable and disable.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.ButtonsUi;

using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DisplayManagement;


namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD
{
    public class UiActionButtonsView : UiBaseWidgetView, IUiButtonLinkedView
    {
        #region InspectorFields

        [UnityEngine.SerializeField]
        private UiResourceIncomeWidgetView _resourceIncomeWidgetView;

        [UnityEngine.SerializeField]
        private UiButtonController _useButton;

        /// <summary>
        /// Both use buttons raise the same press message, so either one works as the use control.
        /// </summary>
        [UnityEngine.SerializeField]
        private UiButtonController _useButtonRight;

        [UnityEngine.SerializeField]
        private UiButtonController _inventoryButton;

        [UnityEngine.SerializeField]
        private UiButtonController _showPdaButton;

        [UnityEngine.SerializeField]
        private UiButtonController _optionsButton;

        #endregion

        #region Logic

        protected override void OnInitialize()
        {
            // The income widget is initialized first, then each button gets this view as its link
            // target.
            _resourceIncomeWidgetView.Initialize();
            _useButtonRight.Initialize(this);
            _useButton.Initialize(this);
            _inventoryButton.Initialize(this);
            _showPdaButton.Initialize(this);
            _optionsButton.Initialize(this);
        }

        /// <summary>
        /// The income widget takes log texts only while the buttons are shown: a hidden widget
        /// cannot start its fade.
        /// </summary>
        protected override void OnWidgetEnable()
        {
            UiEventsBroadcaster.Instance.Subscribe(UiEventType.ShowLogText, _resourceIncomeWidgetView);
        }

        protected override void OnWidgetDisable()
        {
            UiEventsBroadcaster.Instance.Unsubscribe(UiEventType.ShowLogText, _resourceIncomeWidgetView);
        }

        /// <summary>
        /// A HUD destroyed while the buttons are shown (a level reload) leaves no widget subscribed.
        /// </summary>
        private void OnDestroy()
        {
            OnWidgetDisable();
        }

        /// <summary>
        /// Only inventory, PDA and options buttons react to clicks. The use buttons are handled through
        /// ButtonPressed.
        /// </summary>
        public void ButtonClicked(UiButtonController button)
        {
            if (button == _inventoryButton)
            {
                this.OnInventoryButtonClicked();
            }
            else if (button == _showPdaButton)
            {
                this.OnShowPdaButtonClicked();
            }
            else if (button == _optionsButton)
            {
                // Opens the options dialog by its view name, with no show parameters.
                DisplayManager.Instance.ShowDialogView("IngameOptionsView", null);
            }
        }

        private void OnInventoryButtonClicked()
        {
            // The quick inventory request is a UI event carrying only a message name and no
            // payload.
            UiEventsBroadcaster.Instance.Publish(UiEventType.UiButtonClicked, new UiEventBase(UiEventType.UiButtonClicked, MessagesNames.QuickInventoryButtonClicked));
        }

        private void OnShowPdaButtonClicked()
        {
            // Unlike the other buttons, the PDA request goes on the EventBus under the inventory
            // topic rather than the UI broadcaster. Listeners must subscribe to
            // Topic.InventoryEvents to see it.
            EventBus.Instance.Publish(Topic.InventoryEvents, new BaseEventBusMessage(Topic.InventoryEvents, EventBusInventoryMessageNames.SelectPda));
        }

        public void ButtonPressed(UiButtonController button, bool pressed)
        {
            if (button == _useButton || button == _useButtonRight)
            {
                this.OnUseButtonPressed(pressed);
            }
        }

        private void OnUseButtonPressed(bool pressed)
        {
            // The message carries the pressed flag, so listeners get both the press (true) and the
            // release (false) of either use button.
            UiEventsBroadcaster.Instance.Publish(UiEventType.UiButtonPressed, new UiButtonPressedMessage(MessagesNames.UseButtonPressed, pressed));
        }

        #endregion
    }
}
