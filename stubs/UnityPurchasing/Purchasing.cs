// Stand-in for Unity IAP (UnityEngine.Purchasing, UnityEngine.Purchasing.Extension): billing, not rebuilt.
// UnityPurchasing.Initialize initializes at once with the product ids the builder was given (each available, priced
// "$0.99") and calls the listener's OnInitialized; every purchase fails (OnPurchaseFailed, PaymentDeclined) and the
// stand-in never calls ProcessPurchase, nor delivers anything on a restore. Purchases stay unpaid: only a test's own
// call of the game's ProcessPurchase, with a PurchaseEventArgs it builds, may complete one. Callbacks run at once
// inside the call (Unity IAP calls back on the main thread); an exception one throws is reported.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;
using UnityEngine.StandIn;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled,
        PaymentDeclined, DuplicateTransaction, Unknown
    }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
        }

        public string id { get; private set; }
    }

    public class ProductMetadata
    {
        public ProductMetadata(string localizedPriceString) { this.localizedPriceString = localizedPriceString; }

        public string localizedPriceString { get; private set; }
    }

    public class Product
    {
        /// <summary>A product as the store gives it (public here so that a test can build one for ProcessPurchase).</summary>
        public Product(ProductDefinition definition, ProductMetadata metadata = null)
        {
            this.definition = definition;
            this.metadata = metadata ?? new ProductMetadata(UnityPurchasing.PriceString);
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get { return true; } }
    }

    public class ProductCollection
    {
        readonly Dictionary<string, Product> byId = new Dictionary<string, Product>();

        internal ProductCollection(IEnumerable<Product> products)
        {
            foreach (var p in products) byId[p.definition.id] = p;
        }

        /// <summary>The product with that id, or null when the store has none.</summary>
        public Product WithID(string id)
        {
            Product p;
            return id != null && byId.TryGetValue(id, out p) ? p : null;
        }
    }

    public class PurchaseEventArgs
    {
        /// <summary>Public so that a test can complete a purchase itself; the stand-in never makes one.</summary>
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

        public Product purchasedProduct { get; private set; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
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

    public class StandardPurchasingModule : IPurchasingModule
    {
        StandardPurchasingModule() { }

        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        /// <summary>Adds a product; a second product with the same id is ignored, as a product without an id is.</summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (!string.IsNullOrEmpty(id) && !products.Any(p => p.id == id)) products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>The price every product of the stand-in store shows.</summary>
        public const string PriceString = "$0.99";

        /// <summary>Initializes at once: OnInitialized with the builder's products, or OnInitializeFailed (NoProductsAvailable) when it has none.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                Call(() => listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable));
                return;
            }
            var store = new Store(listener, builder.products.Select(d => new Product(d)));
            Call(() => listener.OnInitialized(store, store));
        }

        internal static void Call(Action action)
        {
            try { action(); }
            catch (Exception e) { Engine.Report(e); }
        }

        /// <summary>The controller and the extensions: every purchase is declined; a restore finds nothing.</summary>
        sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;

            public Store(IStoreListener listener, IEnumerable<Product> products)
            {
                this.listener = listener;
                this.products = new ProductCollection(products);
            }

            public ProductCollection products { get; private set; }

            public void InitiatePurchase(Product product)
            {
                Call(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
            }

            public T GetExtension<T>() where T : IStoreExtension { return this is T t ? t : default(T); }

            public void RestoreTransactions(Action<bool> callback)
            {
                if (callback != null) Call(() => callback(true));
            }
        }
    }
}
