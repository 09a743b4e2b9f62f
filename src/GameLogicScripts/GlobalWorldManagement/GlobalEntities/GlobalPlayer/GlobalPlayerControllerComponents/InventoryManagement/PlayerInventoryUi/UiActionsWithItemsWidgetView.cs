/*
 * A widget with Drop and Use buttons for an inventory slot. At initialization it subscribes to
 * ItemHolderSelected messages on the event bus and calls Disable(false). Each selection message
 * hides both buttons for an empty selected slot and shows them for a filled one. The slot that
 * Drop acts on is set separately through SetInventorySlot, not taken from the message. Drop looks
 * up the player view when clicked, drops the slot's item through the player's inventory and then
 * empties the slot.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using GameLogicScripts.GameDataManagement.EventBusMessages;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.InventoryManagement;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemHolderManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer;
using GameLogicScripts.GlobalWorldManagement.LevelManagement;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.ButtonsUi;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemsUi;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.InventoryManagement.PlayerInventoryUi
{
    public class UiActionsWithItemsWidgetView : UiBaseWidgetView, IUiButtonLinkedView, ISubscriber
    {
        [SerializeField]
        UiButtonController _dropButton;

        [SerializeField]
        UiButtonController _useButton;

        /// <summary>
        /// The slot acted on by Drop and returned by GetCurrentInventorySlot; it changes only
        /// through SetInventorySlot.
        /// </summary>
        private ItemHolderSlot _currentItemHolderSlot;

        PlayerViewController _playerViewController;

        protected override void OnInitialize()
        {
            _useButton.Initialize(this);
            _dropButton.Initialize(this);

            EventBus.Instance.Subscribe(Topic.ItemHolderSelected, this);

            Disable(false);
        }

        public void SetInventorySlot(ItemHolderSlot itemHolderSlot)
        {
            _currentItemHolderSlot = itemHolderSlot;
        }

        public ItemHolderSlot GetCurrentInventorySlot()
        {
            return _currentItemHolderSlot;
        }

        public void ButtonClicked(UiButtonController button)
        {
            if (button == _useButton)
            {
                UseOrEquipButtonClicked();
            }
            else if (button == _dropButton)
            {
                DropButtonClicked();
            }
        }

        void UseOrEquipButtonClicked()
        {
            _playerViewController = LevelManager.Instance.GameplayManager.Player;
        }

        void DropButtonClicked()
        {
            // The player view is looked up again on each click rather than once at initialization.
            _playerViewController = LevelManager.Instance.GameplayManager.Player;
            // Without a current slot or a player view, the click does nothing.
            if (_currentItemHolderSlot != null && _playerViewController != null)
            {
                var itemHolder = _currentItemHolderSlot.GetItem();
                _playerViewController.GlobalPlayer.InventoryController.PlayerInventory.DropItemToTheGround(itemHolder);
                // After the drop the slot holds the ItemHolderNull sentinel, the same value that
                // the selection handler and the other slot views check to recognize an empty slot.
                _currentItemHolderSlot.SetItem(ItemHolder.ItemHolderNull);
            }
        }

        public void ButtonPressed(UiButtonController button, bool pressed)
        {
        }

        //ISubscriber
        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if (baseMessage.MessageType == Topic.ItemHolderSelected)
            {
                // The "as" cast assumes that every message on this topic is an
                // ItemHolderSelectedMessage.
                var selectedItemHolder = (baseMessage as ItemHolderSelectedMessage).SelectedItemHolder;

                var itemHolder = selectedItemHolder.GetItem();
                // Emptiness is recognized by comparison with the ItemHolderNull sentinel, not by a
                // null check.
                if (itemHolder == ItemHolder.ItemHolderNull)
                {
                    _dropButton.Hide();
                    _useButton.Hide();
                }
                else
                {
                    _dropButton.Show();
                    UpdateUseButtonLabel(itemHolder);
                    _useButton.Show();
                }
            }
        }

        void UpdateUseButtonLabel(ItemHolder itemHolder)
        {
            
        }
    }
}
