// Stand-in for Unity IAP (UnityEngine.Purchasing): configuration, products, store listener and
// controller, with only the members iap_controler.cs calls. There is no billing service: the
// stand-in store initializes at once with the products the builder added, shows a fixed display
// price, restores nothing, and answers every purchase UNPAID (OnPurchaseFailed, PaymentDeclined).
// It pays (ProcessPurchase) only when a test's own code sets StandInStore.TestPays = true; no
// start, setting, environment variable, file or command sets it.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid,
        UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
    }

    public enum ProductType { Consumable, NonConsumable, Subscription }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }

    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public interface IStoreConfiguration { }

    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string key);
    }

    public interface IStoreExtension { }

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
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    /// <summary>Store-specific ids of one product: store name -> id in that store.</summary>
    public class IDs
    {
        private readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (var store in stores) byStore[store] = id;
        }

        internal string ForStore(string store) => byStore.TryGetValue(store, out var id) ? id : null;
    }

    public class StandardPurchasingModule
    {
        private StandardPurchasingModule() { }
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        private sealed class GooglePlayConfiguration : IGooglePlayConfiguration
        {
            public string PublicKey;
            public void SetPublicKey(string key) { PublicKey = key; }
        }

        private readonly GooglePlayConfiguration googlePlay = new GooglePlayConfiguration();
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        private ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public T Configure<T>() where T : IStoreConfiguration
        {
            if (googlePlay is T config) return config;
            throw new NotSupportedException("IAP stand-in: no store configuration " + typeof(T).Name);
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // This machine's store counts as Google Play.
            string storeId = storeIDs?.ForStore(GooglePlay.Name) ?? id;
            definitions.RemoveAll(d => d.id == id);
            definitions.Add(new ProductDefinition(id, storeId, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }

        internal ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; }
        internal ProductMetadata(string localizedPriceString) { this.localizedPriceString = localizedPriceString; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool availableToPurchase => true;

        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }
    }

    public class ProductCollection
    {
        public Product[] all { get; }

        internal ProductCollection(Product[] all) { this.all = all; }

        public Product WithID(string id) =>
            Array.Find(all, p => p.definition.id == id) ?? Array.Find(all, p => p.definition.storeSpecificId == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) =>
            StandInStore.Initialize(listener, builder);
    }

    /// <summary>
    /// The stand-in store. It keeps the listener given at Initialize and answers through it.
    /// TestPays (default false) is set only by a test's own code; when true a purchase is paid.
    /// Reset() forgets listener and controller and sets TestPays back to false.
    /// </summary>
    public static class StandInStore
    {
        /// <summary>The fixed display price the stand-in store shows for every product.</summary>
        public const string DisplayPrice = "¥370";

        /// <summary>Test-only switch: only a test's own code sets it; nothing else may.</summary>
        public static bool TestPays;

        private static IStoreListener listener;
        private static Controller controller;

        public static void Reset()
        {
            listener = null;
            controller = null;
            TestPays = false;
        }

        internal static void Initialize(IStoreListener newListener, ConfigurationBuilder builder)
        {
            listener = newListener;
            var products = builder.definitions.ConvertAll(d => new Product(d, new ProductMetadata(DisplayPrice))).ToArray();
            controller = new Controller(new ProductCollection(products));
            listener.OnInitialized(controller, new Extensions());
        }

        private sealed class Controller : IStoreController
        {
            public ProductCollection products { get; }

            public Controller(ProductCollection products) { this.products = products; }

            public void InitiatePurchase(Product product)
            {
                if (controller != this || listener == null)
                    throw new InvalidOperationException("IAP stand-in: this store controller is from before the store was reset");
                if (TestPays)
                {
                    UnityEngine.Debug.Log("IAP stand-in: purchase of '" + product.definition.id + "' paid (test)");
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    UnityEngine.Debug.Log("IAP stand-in: purchase of '" + product.definition.id + "' not paid");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            }
        }

        private sealed class Extensions : IExtensionProvider
        {
            private readonly AppleExtensions apple = new AppleExtensions();

            public T GetExtension<T>() where T : IStoreExtension
            {
                if (apple is T extension) return extension;
                throw new NotSupportedException("IAP stand-in: no store extension " + typeof(T).Name);
            }
        }

        private sealed class AppleExtensions : IAppleExtensions
        {
            // Restores nothing: the restore ran, with nothing to restore.
            public void RestoreTransactions(Action<bool> callback) => callback?.Invoke(true);
        }
    }
}
