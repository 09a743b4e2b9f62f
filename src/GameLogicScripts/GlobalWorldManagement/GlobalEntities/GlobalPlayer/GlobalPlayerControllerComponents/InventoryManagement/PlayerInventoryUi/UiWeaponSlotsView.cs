/*
 * Two buttons that mirror the player's primary and secondary item slots. Each setter stores its
 * slot, subscribes to it and draws the matching button. An "OnItemChange" message redraws
 * whichever button belongs to the sending slot. Clicking a button publishes
 * "PrimaryItemSlotClicked" or "SecondaryItemSlotClicked" as a UI event. The event carries only
 * that name and no slot data.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.ModelViewEvent;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.ButtonsUi;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.InventoryManagement;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemHolderManagement;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.InventoryManagement.PlayerInventoryUi
{
    public class UiWeaponSlotsView : UiBaseWidgetView, IUiButtonLinkedView, IModelViewSubscriber
    {
        [SerializeField]
        UiButtonController _primarySlotButton;

        [SerializeField]
        UiButtonController _secondarySlotButton;

        /// <summary>
        /// Both fields stay null until their setters run; OnNewMessage compares senders with them,
        /// and RefreshView reads the slot passed to it without a null check.
        /// </summary>
        private ItemHolderSlot _primarySlot;
        private ItemHolderSlot _secondarySlot;

        protected override void OnInitialize()
        {
            _primarySlotButton.Initialize(this);
            _secondarySlotButton.Initialize(this);
        }

        public void SetPrimarySlot(ItemHolderSlot primaryItemSlot)
        {
            _primarySlot = primaryItemSlot;
            // The subscription sends this slot's "OnItemChange" messages to OnNewMessage.
            _primarySlot.Subscribe(this);
            RefreshView(_primarySlotButton, _primarySlot);
        }

        public void SetSecondarySlot(ItemHolderSlot secondaryItemSlot)
        {
            _secondarySlot = secondaryItemSlot;
            _secondarySlot.Subscribe(this);
            RefreshView(_secondarySlotButton, _secondarySlot);
        }

        public void ButtonClicked(UiButtonController button)
        {
            if (button == _primarySlotButton)
            {
                UiEventsBroadcaster.Instance.Publish(UiEventType.UiButtonClicked, new UiEventBase(UiEventType.UiButtonClicked, "PrimaryItemSlotClicked"));
            }
            else if (button == _secondarySlotButton)
            {
                UiEventsBroadcaster.Instance.Publish(UiEventType.UiButtonClicked, new UiEventBase(UiEventType.UiButtonClicked, "SecondaryItemSlotClicked"));
            }
        }

        public void ButtonPressed(UiButtonController button, bool pressed)
        {
        }

        public void OnNewMessage(IModelViewEventBroadcaster model, string type, object body = null)
        {
            if (model == _primarySlot && type == "OnItemChange")
            {
                RefreshView(_primarySlotButton, _primarySlot);
            }
            else if (model == _secondarySlot && type == "OnItemChange")
            {
                RefreshView(_secondarySlotButton, _secondarySlot);
            }
        }

        /// <summary>
        /// An empty slot hides the icon and clears the label; otherwise the button shows the icon
        /// and the item's localized name.
        /// </summary>
        void RefreshView(UiButtonController slotButtonToRefresh, ItemHolderSlot slot)
        {
            // The slot's item is read again on every redraw, so the button shows the slot's state
            // at the moment of the change.
            var item = slot.GetItem();
            if (item == ItemHolder.ItemHolderNull)
            {
                slotButtonToRefresh.DisableIconSprite();
                slotButtonToRefresh.SetLabelText(string.Empty);
            }
            else
            {
                slotButtonToRefresh.SetIconSprite(item.Item.BaseProperties.Icon);
                slotButtonToRefresh.SetLabelText(Localization.Get(item.Item.BaseProperties.LocalizedName));
            }
        }
    }
}
