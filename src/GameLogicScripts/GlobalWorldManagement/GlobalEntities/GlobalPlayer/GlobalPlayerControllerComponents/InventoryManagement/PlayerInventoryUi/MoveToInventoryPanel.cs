/*
 * A dialog for choosing how many units of the stack in one slot to move into another slot. SetData
 * must run first: it records the source and destination slots, caches the source's holder in _item
 * and fills the icon, name and description, and until then update and OK do nothing. Each manual
 * update turns the scroll bar value into an amount between 1 and the stack size and shows it as
 * "amount / total". OK recomputes that amount the same way, takes it from the source and puts a
 * new holder of that amount into the destination.
 */
using System.Collections.Generic;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.ButtonsUi;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.InventoryManagement;
using GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemHolderManagement;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.InventoryManagement.PlayerInventoryUi
{
    public class MoveToInventoryPanel : UiBaseDialogView, IUiButtonLinkedView
    {
        [SerializeField]
        UiButtonController _okButton;

        [SerializeField]
        UiButtonController _cancelButton;

        [SerializeField]
        UISprite IconSprite;

        [SerializeField]
        UILabel ItemNameLabel;

        [SerializeField]
        UILabel ItemDescriptionLabel;

        [SerializeField]
        UILabel AmountLabel;

        [SerializeField]
        UIScrollBar ScrollBar;

        /// <summary>
        /// Holder read from the source slot in SetData; it stays null until SetData runs, and both
        /// the amount display and OK check it.
        /// </summary>
        ItemHolder _item;
        ItemHolderSlot _sourceSlot;
        ItemHolderSlot _destinationSlot;
        /// <summary>
        /// Set to a fixed 140 in SetData and passed as both size arguments when resizing the icon.
        /// </summary>
        int _startImageHeight;

        protected override void OnInitialize(Dictionary<string, System.Object> showParams)
        {
            _okButton.Initialize(this);
            _cancelButton.Initialize(this);
        }

        public void SetData(ItemHolderSlot sourceSlot, ItemHolderSlot destinationSlot)
        {
            _sourceSlot = sourceSlot;
            _destinationSlot = destinationSlot;
            _item = sourceSlot.GetItem();
            GameHelper.SetSprite(IconSprite, _item.Item.BaseProperties.Icon);
            _startImageHeight = 140;
            GameHelper.SetSpriteSizeByHeight(IconSprite, _startImageHeight, _startImageHeight);
            // The localized name is shown in upper case, while the description keeps the case it
            // has in the localization table.
            ItemNameLabel.text = Localization.Get(_item.Item.BaseProperties.LocalizedName).ToUpper();
            ItemDescriptionLabel.text = Localization.Get(_item.Item.BaseProperties.LocalizedDescription);
        }

        protected override void OnManualUpdate(float deltaTime)
        {
            if (_item != null)
            {
                // The scroll bar value is mapped with 1 and the current stack size as the bounds,
                // so the label follows the bar on every frame.
                var newAmount = GameHelper.InterpolateIntValue(1, _item.GetItemAmount(), ScrollBar.value);
                AmountLabel.text = newAmount + " / " + _item.GetItemAmount();
            }
        }
        public void ButtonClicked(UiButtonController button)
        {
            if (button == _okButton)
            {
                OnOkClicked();
            }
            else if (button == _cancelButton)
            {
                Close();
            }
        }

        void OnOkClicked()
        {
            if (_item != null)
            {
                // Recomputed here rather than taken from the last update, so the amount moved
                // matches the bar position at the moment of the click.
                var newAmount = GameHelper.InterpolateIntValue(1, _item.GetItemAmount(), ScrollBar.value);
                if (newAmount > 0)
                {
                    // The item type is read before RemoveItemAmount, so it is captured whatever
                    // the removal does to the source slot.
                    var itemBase = _sourceSlot.GetItem().Item;
                    _sourceSlot.RemoveItemAmount(newAmount);
                    // The destination gets a holder built from the captured item type with the
                    // chosen amount, instead of the source's own holder.
                    _destinationSlot.SetItem(ItemHolderFactory.Instance.CreateItemHolder(itemBase, newAmount, 1f));
                }
            }
            // The dialog closes whether or not anything was moved.
            Close();
        }

        public void ButtonPressed(UiButtonController button, bool pressed)
        {
        }
    }
}
