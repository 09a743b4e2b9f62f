/*
 * Shows one item for sale with its icon, localized uppercase name, optional type line and unit
 * shop price. Clicks on the slot are passed to OnSlotBuyClicked, so the subscriber does the
 * buying; with no subscriber a click does nothing.
 */
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement.ConcreteItemBaseProperties;
using GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts;
using System;
using UnityEngine;

namespace CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement.ShopUi
{
    public class ShopSlotView: MonoBehaviour
    {
        public UISprite IconSprite;
        public UILabel NameLabel;
        public UILabel DescriptionLabel;
        public UILabel PriceLabel;

        public ItemBase SlotItem { get; protected set; }
        public Action<ShopSlotView> OnSlotBuyClicked;

        private GameManager _gameManager;

        public void Init(ItemBase item)
        {
            _gameManager = GameManager.Instance;

            SlotItem = item;

            InitItemInfo();
            UIEventListener.Get(gameObject).onClick += BuyClicked;
        }

        private void InitItemInfo()
        {
            var itemPropeties = SlotItem.GetItemProperty<ItemPropertiesBase>();

            if(itemPropeties==null)
            {
                Debug.Log(string.Empty);
            }

            GameHelper.SetSprite(IconSprite, itemPropeties.Icon);
            GameHelper.SetSpriteSizeByHeight(IconSprite, 200, 320);

            NameLabel.text = Localization.Get(itemPropeties.LocalizedName).ToUpper();
            // When there is no localized type, the description label keeps whatever text it
            // already had.
            if (!string.IsNullOrEmpty(itemPropeties.LocalizedType))
            {
                DescriptionLabel.text = Localization.Get(itemPropeties.LocalizedType);
            }

            // Shows the price of a single unit; the amount is multiplied in only when buying.
            PriceLabel.text = itemPropeties.ShopPrice.Value.ToString();
        }
        
        public void BuyClicked(GameObject go)
        {
            if(OnSlotBuyClicked!=null)
            {
                OnSlotBuyClicked.Invoke(this);
            }
        }
    }
}
