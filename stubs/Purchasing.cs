// Stand-in for Unity IAP (namespace UnityEngine.Purchasing): only the members the scripts call. A billing
// stand-in that answers unpaid: UnityPurchasing.Initialize answers a frame later with the products
// that the store's product list (StoreStandIn.Prices, the store-console data) knows, each with a
// localized price string built from its price; a purchase fails a frame later (OnPurchaseFailed,
// PaymentDeclined, recorded in StoreStandIn.Failed) unless a test's own call set
// StoreStandIn.PayNextPurchase, in which case it is paid (ProcessPurchase with a receipt).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using StandIns;

namespace UnityEngine.Purchasing
{
    /// <summary>The store side of the stand-in: product list, test switch and records.</summary>
    public static class StoreStandIn
    {
        /// <summary>Product id -> price in the store's currency (the store-console product list; the example fills it).</summary>
        public static readonly Dictionary<string, decimal> Prices = new Dictionary<string, decimal>();
        public static string CurrencySymbol = "€";

        /// <summary>Test switch: the next purchase is paid (consumed by it). Otherwise every purchase is declined.</summary>
        public static bool PayNextPurchase;
        /// <summary>Product ids of the failed purchases, in order.</summary>
        public static readonly List<string> Failed = new List<string>();
        static int transactions;

        internal static string LocalizedPrice(decimal price) => price.ToString("0.00", CultureInfo.CurrentCulture) + CurrencySymbol;

        internal static void Purchase(IStoreListener listener, Product product)
        {
            NextFrame.Run(() =>
            {
                if (!product.availableToPurchase)
                {
                    Failed.Add(product.definition.id);
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                    return;
                }
                if (!PayNextPurchase)
                {
                    Failed.Add(product.definition.id);
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                PayNextPurchase = false;
                product.transactionID = "STANDIN." + (++transactions);
                product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID + "\",\"ProductId\":\"" + product.definition.id + "\"}";
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            });
        }
    }

    public enum ProductType { Consumable }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }
    public enum InitializationFailureReason { NoProductsAvailable }

    public interface IPurchasingModule { }
    public interface IExtensionProvider { }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
        public string id { get; }
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; } = string.Empty;
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        readonly List<Product> list;
        internal ProductCollection(List<Product> list) { this.list = list; }
        public Product[] all => list.ToArray();
        public Product WithID(string id) => list.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; }
    }

    public static class UnityPurchasing
    {
        class Controller : IStoreController, IExtensionProvider
        {
            public IStoreListener listener;
            public ProductCollection products { get; set; }
            public void InitiatePurchase(Product product) => StoreStandIn.Purchase(listener, product);
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var defs = builder.products.ToList();
            NextFrame.Run(() =>
            {
                var products = defs.Select(d =>
                {
                    bool known = StoreStandIn.Prices.TryGetValue(d.id, out decimal price);
                    return new Product
                    {
                        definition = d,
                        availableToPurchase = known,
                        metadata = known
                            ? new ProductMetadata { localizedPriceString = StoreStandIn.LocalizedPrice(price) }
                            : new ProductMetadata(),
                    };
                }).ToList();
                if (!products.Any(p => p.availableToPurchase))
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                    return;
                }
                var controller = new Controller { listener = listener, products = new ProductCollection(products) };
                listener.OnInitialized(controller, controller);
            });
        }
    }
}
