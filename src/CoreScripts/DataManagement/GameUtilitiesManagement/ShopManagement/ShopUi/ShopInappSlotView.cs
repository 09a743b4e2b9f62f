/*
 * Shows one in-app money pack: its icon, localized uppercase name, coin amount and price, with the
 * regular-amount, discount and tag elements hidden. The price comes from the Unity IAP controller
 * when it is ready, and otherwise from the pack's default price tag. A click on the buy collider
 * asks the purchases controller to buy the pack by its InnerName.
 */
using GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts;
using UnityEngine;

namespace CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement.ShopUi
{
    public class ShopInappSlotView : MonoBehaviour
    {
        [SerializeField] private UISprite _icon;
        [SerializeField] private UILabel _nameLabel;
        [SerializeField] private UILabel _amountLabel;
        [SerializeField] private UiShopDiscountTabWidgetView _discountWidgetView;
        [SerializeField] private GameObject _buyColliderGo;

        [SerializeField] private GameObject _regularAmountObject;
        [SerializeField] private UILabel _regularAmountLabel;

        [SerializeField] private GameObject _tagObject;
        [SerializeField] private UILabel _tagLabel;

        [SerializeField] private ButtonController _buyButton;

        private ShopItemMoneyModel _itemModel;

        public void Initialize(ShopItemMoneyModel shopItem)
        {
            _itemModel = shopItem;

            // The height is read before the sprite changes, so the new sprite is sized to the
            // slot's original icon height.
            var height = _icon.height;

            _icon.spriteName = _itemModel.Icon;

            GameHelper.SetSpriteSizeByHeight(_icon, height, height);

            _nameLabel.text = Localization.Get(_itemModel.LocalizedName).ToUpper();
            // Amount is filled only after store prices are processed; before that it shows 0.
            _amountLabel.text = _itemModel.Amount.ToString();

            _discountWidgetView.Initialize();

            InitializeProfitFields();

            SetPrice();

            // Each Initialize call adds one more click handler.
            UIEventListener.Get(_buyColliderGo).onClick += BuyClicked;
        }

        private void InitializeProfitFields()
        {
            _regularAmountObject.SetActive(false);
            _discountWidgetView.Disable(false);
            _tagObject.SetActive(false);
        }

        private void SetPrice()
        {
            if (InAppPurchasesController.UnityStoreController != null)
            {
                var product = InAppPurchasesController.UnityStoreController.products.WithID(_itemModel.InnerName);
                _buyButton.Label.text = product.metadata.localizedPriceString + " " + product.metadata.isoCurrencyCode;
            }
            else
            {
                // Example: a DefaultPriceTag of 0.99 shows as 0.99USD, with no space, unlike the
                // store text.
                _buyButton.Label.text = _itemModel.DefaultPriceTag + "USD";
            }
        }

        public void BuyClicked(GameObject go)
        {
            var shopManager = GameManager.Instance.DataManager.ShopManager;
            shopManager.InAppPurchasesController.BuyConsumableByProductId(_itemModel.InnerName);
        }
    }
}
