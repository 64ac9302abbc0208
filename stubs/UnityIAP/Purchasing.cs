// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service that is not rebuilt: its store
// sells the products it is given at the catalog's prices, and every purchase answers unpaid
// unless a test's own call to PayNextPurchase says otherwise.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { NoProductsAvailable }
    public enum PurchaseProcessingResult { Complete, Pending }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(System.Action<bool> callback);
    }

    public class StoreID
    {
        public string store, id;
    }

    public class ProductCatalogItem
    {
        public string id;
        public ProductType type;
        public decimal price;
        public List<StoreID> allStoreIDs = new List<StoreID>();
    }

    public class ProductCatalog
    {
        public List<ProductCatalogItem> products = new List<ProductCatalogItem>();
        public IEnumerable<ProductCatalogItem> allValidProducts => products.Where(p => !string.IsNullOrEmpty(p.id));

        // The catalog that the game ships beside its build.
        public static ProductCatalog LoadDefaultCatalog() => JsonSerializer.Deserialize<ProductCatalog>(
            File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "IAPProductCatalog.json")),
            new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } });
    }

    public class IDs
    {
        internal readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
        public void Add(string id, string store) => byStore[store] = id;
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type) => AddProduct(id, type, new IDs());

        // The stand-in's store is the one of the platform it runs on.
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string store = Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer ? "AppleAppStore" : "GooglePlay";
            products.Add(new ProductDefinition { id = id, type = type, storeSpecificId = storeIDs.byStore.GetValueOrDefault(store, id) });
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id, storeSpecificId;
        public ProductType type;
    }

    public class ProductMetadata
    {
        public string localizedPriceString;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public bool availableToPurchase;
    }

    public class ProductCollection
    {
        internal List<Product> all;
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public static class UnityPurchasing
    {
        static bool paysNext;

        // For tests alone: the next purchase is paid.
        public static void PayNextPurchase() => paysNext = true;

        /// <summary>
        /// Answers synchronously, calling OnInitialized or OnInitializeFailed before it returns,
        /// while the real Unity IAP initialises asynchronously and calls back later.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            List<ProductCatalogItem> catalog = ProductCatalog.LoadDefaultCatalog().products;
            Store store = new Store { listener = listener, products = new ProductCollection() };
            // Every price string is a dollar sign with two decimals in invariant culture, so a
            // catalog price of 4.5 becomes "$4.50"; the real store supplies a localized price
            // string.
            store.products.all = builder.products.Select(d => new Product
            {
                definition = d,
                availableToPurchase = true,
                metadata = new ProductMetadata { localizedPriceString = "$" + catalog.First(c => c.id == d.id).price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) }
            }).ToList();
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            internal IStoreListener listener;
            public ProductCollection products { get; set; }

            /// <summary>
            /// The result arrives before InitiatePurchase returns, and ProcessPurchase's return
            /// value is ignored, so a Pending purchase is not kept for later confirmation as the
            /// real service keeps it.
            /// </summary>
            public void InitiatePurchase(Product product)
            {
                System.Console.WriteLine("Store: purchase of " + product.definition.storeSpecificId + (paysNext ? " paid" : " unpaid"));
                if (paysNext)
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                else
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                paysNext = false;
            }

            public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

            // Nothing was bought through this store before, and that restores successfully.
            public void RestoreTransactions(System.Action<bool> callback)
            {
                System.Console.WriteLine("Store: restores transactions");
                callback(true);
            }
        }
    }
}
