/*
 * Connects the money shop to Unity IAP. It builds ShopData from the money-shop JSON reference and
 * registers each money pack with the store, using Google Play and Apple ids. When the store
 * reports it is ready, it derives each pack's regular amount and bonus percentage from localized
 * prices, measured against the first pack. Completed purchases are matched to a pack by id and
 * credited to the purchase balance of HardCurrency. The store controller and extension provider
 * are static, so they outlive any single controller instance and are shared with the shop views.
 */
using System;
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using UnityEngine;
using UnityEngine.Purchasing;

namespace CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement
{
    public class InAppPurchasesController : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// Replaced on each InitInGameShopData call; static so the views and the store callbacks
        /// read the same data.
        /// </summary>
        public static ShopDataModel ShopData { get; private set; }

        /// <summary>
        /// Null until OnInitialized runs. Because it is static, a later Initialize skips store
        /// setup, and ShopInappSlotView reads live prices from it.
        /// </summary>
        public static IStoreController UnityStoreController;
        private static IExtensionProvider _unityStoreExtensionProvider;

        private GameManager _gameManager;
        private bool _moneyItemsReady;

        /// <summary>
        /// ShopData must exist before InitializePurchasing runs, because the product list handed to
        /// Unity IAP is taken from ShopData.MoneyItems.
        /// </summary>
        public void Initialize()
        {
            _gameManager = GameManager.Instance;

            InitInGameShopData();

            if (UnityStoreController == null)
            {
                InitializePurchasing();
            }
        }

        public void InitInGameShopData()
        {
            ShopData = new ShopDataModel();
            // Each entry under slots becomes one ShopItemMoneyModel, added in the order the parser
            // yields them; the first one later serves as the price baseline.
            string sShop = ReferencesManager.Instance.GetReference(ReferencesNames.MoneyShop);

            JSONObject oShop = new JSONObject(sShop);
            var shopDict = MyJsonHelper.ConvertToDictStringObject(oShop);
            var shopSlots = MyJsonHelper.ConvertToDictStringObject(shopDict["slots"]);
            foreach (var slotDict in shopSlots)
            {
                var shopItem = new ShopItemMoneyModel(slotDict.Value);

                ShopData.MoneyItems.Add(shopItem);
            }

            //Create items shop data depending on type
            var placedProductsDict = MyJsonHelper.ConvertToDictStringObject(shopDict["placed_products"]);
            // placed_products maps a key to a list of strings, and each key's list is rebuilt from
            // scratch.
            foreach (var productItem in placedProductsDict)
            {
                ShopData.Items[productItem.Key] = new List<string>();
                foreach (var item in productItem.Value.list)
                {
                    ShopData.Items[productItem.Key].Add(item.str);
                }
            }
        }

        public bool IsStoreControllerReady()
        {
            return UnityStoreController != null;
        }

        /// <summary>
        /// Called when Unity IAP is ready to make purchases.
        /// </summary>
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Stores what Unity IAP hands over, then computes the figures that depend on localized
            // prices.
            UnityStoreController = controller;
            _unityStoreExtensionProvider = extensions;

            InitializeCurrencyDepensiveData();
        }

        public void InitializeCurrencyDepensiveData()
        {
            // Runs at most once: later calls return early, and calls made before the store is
            // ready do nothing.
            if (_moneyItemsReady || UnityStoreController == null)
            {
                return;
            }

            // Needs at least one money pack; the first pack's localized price and coin amount are
            // the baseline for every other pack.
            var firstMoneyItem = ShopData.MoneyItems[0];

            var firstLocalizedPrice = Convert.ToSingle(UnityStoreController.products.WithID(firstMoneyItem.InnerName).metadata.localizedPrice);

            firstMoneyItem.Amount = firstMoneyItem.MoneyToAdd.Value;
            firstMoneyItem.RegularAmount = firstMoneyItem.Amount;
            firstMoneyItem.PlusPercent = 0;

            foreach (var moneyItem in ShopData.MoneyItems)
            {
                if (moneyItem == firstMoneyItem)
                {
                    continue;
                }

                var moneyItemLocalizedPrice = Convert.ToSingle(UnityStoreController.products.WithID(moneyItem.InnerName).metadata.localizedPrice);
                // Example: the baseline costs 0.99 for 100 coins, and a pack costs 4.99 for 600.
                // koef is about 5.04 and priceForBaseCost about 504.04, so RegularAmount is 504
                // and PlusPercent is floor(600 / 504.04 * 100) = 119.
                var koef = moneyItemLocalizedPrice/firstLocalizedPrice;
                var priceForBaseCost = koef*firstMoneyItem.Amount;

                var plusPercents = Mathf.FloorToInt((moneyItem.MoneyToAdd.Value/priceForBaseCost)*100);

                moneyItem.Amount = moneyItem.MoneyToAdd.Value;
                moneyItem.RegularAmount = (int)priceForBaseCost;
                moneyItem.PlusPercent = plusPercents;
            }

            _moneyItemsReady = true;
        }

        private bool IsInitialized()
        {
            return IsStoreControllerReady() && (_unityStoreExtensionProvider != null);
        }

        /// <summary>
        /// Only starts the purchase; the outcome arrives later through ProcessPurchase or
        /// OnPurchaseFailed.
        /// </summary>
        public void BuyConsumableByProductId(string productId)
        {
            if (IsInitialized())
            {
                var product = UnityStoreController.products.WithID(productId);
                if (product != null && product.availableToPurchase)
                {
                    UnityStoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.LogError("Product ID is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.LogError("Buy product failed - Store controller is not initialized");
            }
        }

        /// <summary>
        /// Compares the product id with each pack's InnerName using an ordinal comparison, then
        /// credits MoneyToAdd to the purchase balance. Both branches return Complete, so Unity IAP
        /// treats the transaction as finished even for an unrecognized product, which is only
        /// logged.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            foreach (var moneyItem in ShopData.MoneyItems)
            {
                if (string.Equals(args.purchasedProduct.definition.id, moneyItem.InnerName, StringComparison.Ordinal))
                {
                    AddCaps(moneyItem.MoneyToAdd.Value);
                    SendAnalyticsEventOnSuccessfulPurchase(args.purchasedProduct.definition.id);

                    return PurchaseProcessingResult.Complete;
                }
            }

            Debug.LogError(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            return PurchaseProcessingResult.Complete;
        }

        private void SendAnalyticsEventOnSuccessfulPurchase(string itemId)
        {
            var product = UnityStoreController.products.WithID(itemId);
            // The event label prefixes the product id with Android_ on every platform.
            _gameManager.DataManager.NetworkPart.Analytics.LogEvent("Purchase", product.metadata.localizedTitle, "Android_" + itemId, 1);
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            Debug.LogError(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.LogError("Store controller is not initialized. InitializationFailureReason:" + error);
        }

        /// <summary>
        /// Each pack is registered under its InnerName. UnityPurchasing.Initialize answers
        /// asynchronously through OnInitialized or OnInitializeFailed on this object.
        /// </summary>
        public void InitializePurchasing()
        {
            if (IsInitialized())
            {
                return;
            }

            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            foreach (var moneyItem in ShopData.MoneyItems)
            {
                builder.AddProduct(moneyItem.InnerName, moneyItem.ProductType, new IDs
                {
                    {moneyItem.GooglePlayId, GooglePlay.Name},
                    {moneyItem.AppStoreId, AppleAppStore.Name}
                });
            }

            UnityPurchasing.Initialize(this, builder);
        }

        public void RestorePurchases()
        {
            if (!IsInitialized())
            {
                Debug.LogError("RestorePurchases FAIL. Store controller not initialized.");
                return;
            }

            // Restores only on macOS and iOS players; on other platforms the call ends here
            // without effect. The callback only logs, and restored transactions reach
            // ProcessPurchase.
            if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                var apple = _unityStoreExtensionProvider.GetExtension<IAppleExtensions>();
                apple.RestoreTransactions((result) =>
                {
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
            }
        }

        /// <summary>
        /// Passes amount as the delta so purchases count toward the save threshold of HardCurrency.
        /// </summary>
        public void AddCaps(int amount)
        {
            HardCurrency.Instance.WritePurchaseMoney(HardCurrency.Instance.GetPurchaseMoneyAmount() + amount, amount);
        }
    }
}
