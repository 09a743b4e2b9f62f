/*
 * A two-button bar whose labels and actions depend on the panel state set through SetCurrentState.
 * EquipmentPanel shows Craft and Inbox, InventoryPanel shows the keys "ui-equipment" and
 * "ui-take_all", and InboxPanel shows Craft and "ui-equipment". Any other state hides both
 * buttons. Clicks are routed by button and state. Most publish a named UiButtonClicked event
 * through UiEventsBroadcaster. Take All in InventoryPanel instead posts
 * "TakeAllFromSlaveInventory" on the EventBus InventoryEvents topic.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.ButtonsUi;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.InventoryManagement.PlayerInventoryUi
{
    public class UiPlayerInventoryRightButtonBlockWidgetView : UiBaseWidgetView, IUiButtonLinkedView
    {
        /// <summary>
        /// Until SetCurrentState runs, this holds the enum's default value, and the buttons keep
        /// whatever visibility they had.
        /// </summary>
        PlayerInventoryRightButtonBlockState WidgetState;

        [SerializeField]
        UiButtonController _firstButton;

        [SerializeField]
        UiButtonController _secondButton;
        
        protected override void OnInitialize()
        {
            _firstButton.Initialize(this);
            _secondButton.Initialize(this);
        }

        public void SetCurrentState(PlayerInventoryRightButtonBlockState state)
        {
            WidgetState = state;
            // The view is redrawn on every state change, including when the state is set to the
            // value it already has.
            UpdateView();
        }
	 
        void UpdateView()
        {
            if (WidgetState == PlayerInventoryRightButtonBlockState.EquipmentPanel)
            {
                _firstButton.Show();
                _secondButton.Show();
                _firstButton.SetLabelText(Localization.Get("ui-button_craft"));
                _secondButton.SetLabelText(Localization.Get("ui-button_inbox"));
            }
            else if (WidgetState == PlayerInventoryRightButtonBlockState.InventoryPanel)
            {
                _firstButton.Show();
                _secondButton.Show();
                _firstButton.SetLabelText(Localization.Get("ui-equipment"));
                _secondButton.SetLabelText(Localization.Get("ui-take_all"));
            }
            else if (WidgetState == PlayerInventoryRightButtonBlockState.InboxPanel)
            {
                _firstButton.Show();
                _secondButton.Show();
                _firstButton.SetLabelText(Localization.Get("ui-button_craft"));
                _secondButton.SetLabelText(Localization.Get("ui-equipment"));
            }
            else
            {
                // Empty and any state not listed above hide both buttons.
                _firstButton.Hide();
                _secondButton.Hide();
            }
         }

        public void ButtonClicked(UiButtonController button)
        {
            // Clicks are ignored in the Empty state. In any other state without a branch below,
            // the click reaches the handlers but matches nothing.
            if (WidgetState == PlayerInventoryRightButtonBlockState.Empty)
            {
                return;
            }

            if (button == _firstButton)
            {
                FirstButtonClicked();
            }
            else if (button == _secondButton)
            {
                SecondButtonClicked();
            }
        }

        void FirstButtonClicked()
        {
            // EquipmentPanel and InboxPanel share the same first button, Craft, so both publish
            // "CraftButtonClicked".
            if (WidgetState == PlayerInventoryRightButtonBlockState.EquipmentPanel || WidgetState == PlayerInventoryRightButtonBlockState.InboxPanel)
            {
                UiEventsBroadcaster.Instance.Publish(UiEventType.UiButtonClicked, new UiEventBase(UiEventType.UiButtonClicked, "CraftButtonClicked"));
            }
            else if (WidgetState == PlayerInventoryRightButtonBlockState.InventoryPanel)
            {
                // In InventoryPanel the first button carries the "ui-equipment" label and
                // publishes "InventoryButtonClicked".
                UiEventsBroadcaster.Instance.Publish(UiEventType.UiButtonClicked, new UiEventBase(UiEventType.UiButtonClicked, "InventoryButtonClicked"));
            }
        }

        void SecondButtonClicked()
        {
            if (WidgetState == PlayerInventoryRightButtonBlockState.EquipmentPanel)
            {
                UiEventsBroadcaster.Instance.Publish(UiEventType.UiButtonClicked, new UiEventBase(UiEventType.UiButtonClicked, "InventoryButtonClicked"));
            }
            else if (WidgetState == PlayerInventoryRightButtonBlockState.InventoryPanel)
            {
                // This is the only action that goes through the EventBus instead of the UI event
                // broadcaster, with the message type "TakeAllFromSlaveInventory".
                EventBus.Instance.Publish(Topic.InventoryEvents, new BaseEventBusMessage(Topic.InventoryEvents, "TakeAllFromSlaveInventory"));
            }
            else if (WidgetState == PlayerInventoryRightButtonBlockState.InboxPanel)
            {
                // The InboxPanel second button is labeled with "ui-equipment" and publishes
                // "EquipmentButtonClicked".
                UiEventsBroadcaster.Instance.Publish(UiEventType.UiButtonClicked, new UiEventBase(UiEventType.UiButtonClicked, "EquipmentButtonClicked"));
            }
        }

        public void ButtonPressed(UiButtonController button, bool pressed)
        {
        }
    }
}
