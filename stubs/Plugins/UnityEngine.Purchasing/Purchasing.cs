// Stand-in for the in-app purchasing plug-in (UnityEngine.Purchasing): a billing stand-in that answers unpaid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }

    public enum PurchaseProcessingResult { Complete }

    public enum PurchaseFailureReason { PaymentDeclined }

    public enum InitializationFailureReason { }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }

    public static class GooglePlay { public const string Name = "GooglePlay"; }

    /// <summary>A product's id in each store, by store name.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> m_ByStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores) { foreach (string s in stores) m_ByStore[s] = id; }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return m_ByStore.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>The stand-in store. It pays only when a test sets PayForTests.</summary>
    public class StandardPurchasingModule
    {
        /// <summary>Tests only: when true a purchase succeeds and gets a receipt; otherwise every purchase is refused.</summary>
        public static bool PayForTests;

        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeId = id;
            // Always takes the GooglePlay entry, or else the generic id, whatever the platform;
            // the real builder uses the id for the store in use.
            foreach (KeyValuePair<string, string> p in storeIDs) if (p.Key == GooglePlay.Name) storeId = p.Value;
            m_Products.Add(new ProductDefinition { id = id, storeSpecificId = storeId });
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id;
        public string storeSpecificId;
    }

    /// <summary>What the store tells about a product; the stand-in store has no prices.</summary>
    public class ProductMetadata
    {
        public string localizedPriceString = "";
        public decimal localizedPrice;
        public string isoCurrencyCode = "";
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        /// <summary>
        /// Always true here; in the real plug-in this comes from the store.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
        public bool hasReceipt { get { return receipt != null; } }
    }

    public class ProductCollection
    {
        internal readonly List<Product> m_All = new List<Product>();

        public Product WithID(string id) { return m_All.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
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

    public static class UnityPurchasing
    {
        /// <summary>Hands the listener the builder's products, none of them with a receipt.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Answers at once and never fails: OnInitialized runs before Initialize returns and
            // OnInitializeFailed is never called, whereas the real store initializes
            // asynchronously.
            StandInStore store = new StandInStore(listener);
            foreach (ProductDefinition d in builder.m_Products) store.products.m_All.Add(new Product { definition = d });
            Debug.Log("Store stand-in: initialized with " + builder.m_Products.Count + " products, no receipts");
            listener.OnInitialized(store, store);
        }
    }

    internal class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        /// <summary>Receipts this process issued; the stand-in validator accepts only these.</summary>
        internal static readonly HashSet<string> s_Issued = new HashSet<string>();
        internal const string Marker = "store-stand-in";

        readonly IStoreListener m_Listener;

        internal StandInStore(IStoreListener listener) { m_Listener = listener; }

        public ProductCollection products { get; } = new ProductCollection();

        public void InitiatePurchase(Product product)
        {
            if (!StandardPurchasingModule.PayForTests)
            {
                Debug.Log("Store stand-in: purchase of " + product.definition.id + " not paid");
                m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            product.transactionID = Guid.NewGuid().ToString("N");
            product.receipt = JsonSerializer.Serialize(new Dictionary<string, string> {
                { "store", Marker }, { "bundleId", Application.bundleIdentifier }, { "productId", product.definition.id },
                { "transactionId", product.transactionID }, { "purchaseDate", DateTime.UtcNow.ToString("o") } });
            s_Issued.Add(product.receipt);
            Debug.Log("Store stand-in: purchase of " + product.definition.id + " paid (test), transaction " + product.transactionID);
            // The listener is called before InitiatePurchase returns, and ProcessPurchase's result
            // is ignored; the real store answers later and keeps a purchase pending until it is
            // confirmed complete.
            m_Listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }

        /// <summary>
        /// Gives this object for any extension it implements, the Apple one included, on every
        /// platform; any other extension gives default (null).
        /// </summary>
        public T GetExtension<T>() where T : IStoreExtension { return this is T t ? t : default(T); }

        public void RestoreTransactions(Action<bool> callback)
        {
            Debug.Log("Store stand-in: nothing to restore");
            // Restores nothing yet reports success; the real restore replays earlier purchases
            // through ProcessPurchase.
            callback(true);
        }
    }
}
