/*
 * A single button that mirrors one quick-use item slot. SetItemHolderSlot stores the slot,
 * subscribes to it and draws it. Later, each "OnItemChange" message from that slot redraws the
 * button. An empty slot shows no icon and a blank label, and a filled one shows the item icon and
 * its amount. A click publishes "QuickSlotClicked" without any slot data, so a listener has to
 * find the slot by other means.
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
    public class UiQuickUseSlotView : UiBaseWidgetView, IUiButtonLinkedView, IModelViewSubscriber
    {
        [SerializeField]
        UiButtonController _slotButton;
	    
        /// <summary>
        /// Stays null until SetItemHolderSlot runs, and RefreshView reads it without a null check,
        /// so a slot has to be set before any redraw.
        /// </summary>
        private ItemHolderSlot _quickUseSlot;

        protected override void OnInitialize()
        {
            _slotButton.Initialize(this);
        }

        public void SetItemHolderSlot(ItemHolderSlot quickUseSlot)
        {
            _quickUseSlot = quickUseSlot;
            _quickUseSlot.Subscribe(this);
            RefreshView();
        }

        public void ButtonClicked(UiButtonController button)
        {
            if (button == _slotButton)
            {
                UiEventsBroadcaster.Instance.Publish(UiEventType.UiButtonClicked, new UiEventBase(UiEventType.UiButtonClicked, "QuickSlotClicked"));
            }
        }

        public void ButtonPressed(UiButtonController button, bool pressed)
        {
        }

        public void OnNewMessage(IModelViewEventBroadcaster model, string type, object body = null)
        {
            // The sender is compared with the stored slot, so messages from any other broadcaster
            // are ignored.
            if (model == _quickUseSlot && type == "OnItemChange")
            {
                RefreshView();
            }
        }

        void RefreshView()
        {
            var item = _quickUseSlot.GetItem();
            if (item == ItemHolder.ItemHolderNull)
            {
                _slotButton.DisableIconSprite();
                _slotButton.SetLabelText(string.Empty);
            }
            else
            {
                _slotButton.SetIconSprite(item.Item.BaseProperties.Icon);
                // The label shows the stack amount, whereas the weapon slots show the item name.
                _slotButton.SetLabelText(item.GetItemAmount().ToString());
            }
        }
    }
}
