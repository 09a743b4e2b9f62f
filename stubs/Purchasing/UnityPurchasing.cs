// Stand-in for Unity IAP's UnityEngine.Purchasing store (library not available here): a billing service that answers unpaid; only a test's own call makes it deliver a purchase.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }

        public Product purchasedProduct { get; private set; }
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);

        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule Module = new StandardPurchasingModule();

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return Module;
        }
    }

    /// <summary>Collects the product definitions that initialization hands to the store.</summary>
    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>The store id is the Google Play id when one is given (the game is an Android build), else the product id.</summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeId = storeIDs == null ? null : storeIDs.IdFor(GooglePlay.Name);
            Products.Add(new ProductDefinition(id, string.IsNullOrEmpty(storeId) ? id : storeId, type));
            return this;
        }
    }

    /// <summary>
    /// The switches of the stand-in store, for tests only: nothing in the game or the host sets
    /// them. Without them every purchase fails as declined and products have no price.
    /// </summary>
    public static class StandInStore
    {
        /// <summary>When set, the next purchase is delivered (ProcessPurchase) instead of declined; it then turns off.</summary>
        public static bool DeliverNextPurchase;

        /// <summary>Prices by product id, read when the store initializes; a missing id costs 0.</summary>
        public static readonly Dictionary<string, decimal> Prices = new Dictionary<string, decimal>();

        /// <summary>The purchases asked for so far, by product id.</summary>
        public static readonly List<string> PurchaseRequests = new List<string>();
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Answers at once: with no products the listener hears OnInitializeFailed, else
        /// OnInitialized with a controller holding the builder's products.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.Products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }

            var products = new List<Product>();
            foreach (ProductDefinition definition in builder.Products)
            {
                decimal price;
                StandInStore.Prices.TryGetValue(definition.id, out price);
                string priceText = price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                products.Add(new Product(definition, new ProductMetadata(priceText, definition.id, "USD", price)));
            }

            var store = new StandInStoreController(listener, new ProductCollection(products));
            listener.OnInitialized(store, store);
        }
    }

    internal sealed class StandInStoreController : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private readonly IStoreListener _listener;

        public StandInStoreController(IStoreListener listener, ProductCollection products)
        {
            _listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; private set; }

        /// <summary>Declines the payment, unless a test has set StandInStore.DeliverNextPurchase.</summary>
        public void InitiatePurchase(Product product)
        {
            StandInStore.PurchaseRequests.Add(product.definition.id);
            if (StandInStore.DeliverNextPurchase)
            {
                StandInStore.DeliverNextPurchase = false;
                _listener.ProcessPurchase(new PurchaseEventArgs(product));
                return;
            }

            _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T extension ? extension : default(T);
        }

        /// <summary>There is no App Store here: the restore reports failure at once.</summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            callback?.Invoke(false);
        }
    }
}
