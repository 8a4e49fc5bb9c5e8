// Stands in for Unity IAP (UnityEngine.Purchasing, UnityEngine.Purchasing.Security) and its
// generated GooglePlayTangle/AppleTangle. The store's products are those of iap_catalog.txt beside
// the program. A purchase is declined (OnPurchaseFailed, PaymentDeclined) unless a test has marked
// the product paid with StandInStore.MarkPaid(productId): then ProcessPurchase gets a receipt that
// only this store issues and that CrossPlatformValidator accepts. Callbacks run on a frame
// (Engine.Post).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.Purchasing.Security;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum AndroidStore { GooglePlay }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }
    public enum PurchaseProcessingResult { Complete }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IPurchasingModule { }
    public interface IStoreConfiguration { }
    public interface IStoreExtension { }

    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string key);
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RegisterPurchaseDeferredListener(Action<Product> callback);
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

    public class StandardPurchasingModule : IPurchasingModule
    {
        static StandardPurchasingModule instance;
        public static StandardPurchasingModule Instance() => instance ??= new StandardPurchasingModule();
        /// <summary>An Android build sells through Google Play.</summary>
        public AndroidStore androidStore => AndroidStore.GooglePlay;
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        readonly GooglePlayConfiguration googlePlay = new GooglePlayConfiguration();

        ConfigurationBuilder() { }
        /// <summary>
        /// The module argument is ignored: this builder only ever offers the Google Play
        /// configuration, whereas Unity IAP takes the store configurations from the modules it is
        /// given.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();

        public T Configure<T>() where T : IStoreConfiguration =>
            googlePlay is T t ? t : throw new ArgumentException("no store configuration " + typeof(T).Name);

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }

        class GooglePlayConfiguration : IGooglePlayConfiguration
        {
            string publicKey;
            public void SetPublicKey(string key) { publicKey = key; }
        }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
        public string id { get; }
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(string title, string description, string priceString, decimal price, string currency)
        {
            localizedTitle = title; localizedDescription = description; localizedPriceString = priceString;
            localizedPrice = price; isoCurrencyCode = currency;
        }
        public string localizedTitle { get; }
        public string localizedDescription { get; }
        public string localizedPriceString { get; }
        public decimal localizedPrice { get; }
        public string isoCurrencyCode { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata, bool available)
        {
            this.definition = definition; this.metadata = metadata; availableToPurchase = available;
        }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool availableToPurchase { get; }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all) { this.all = all; }
        public Product[] all { get; }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Dictionary<string, ProductMetadata> catalog = StandInStore.ReadCatalog();
            // A product the store does not list is unavailable, with empty metadata.
            Product[] products = builder.products.Select(d => catalog.TryGetValue(d.id, out var m)
                ? new Product(d, m, true)
                : new Product(d, new ProductMetadata(string.Empty, string.Empty, string.Empty, 0m, string.Empty), false)).ToArray();
            if (!products.Any(p => p.availableToPurchase))
            {
                Engine.Post(() => listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable));
                return;
            }
            var store = new StandInStore(listener, products);
            Engine.Post(() => listener.OnInitialized(store, store));
        }
    }

    /// <summary>The store behind the controller. MarkPaid is the test hook: the next purchase of
    /// that product is paid (one mark pays for one purchase).</summary>
    public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        internal const string ReceiptMarker = "StandInStore";
        static readonly List<string> paid = new List<string>();
        static readonly HashSet<string> issuedTransactions = new HashSet<string>();

        public static void MarkPaid(string productId) { lock (paid) paid.Add(productId); }
        internal static void ResetStandIn() { lock (paid) paid.Clear(); }

        readonly IStoreListener listener;
        Action<Product> deferredListener; // "ask to buy" is Apple's; never deferred here

        internal StandInStore(IStoreListener listener, Product[] products)
        {
            this.listener = listener;
            this.products = new ProductCollection(products);
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(Product product)
        {
            if (product == null || !product.availableToPurchase)
            {
                Engine.Post(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable));
                return;
            }
            bool isPaid;
            lock (paid) isPaid = paid.Remove(product.definition.id);
            if (!isPaid)
            {
                Debug.Log("Store: payment for " + product.definition.id + " declined (not paid)");
                Engine.Post(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
                return;
            }
            string transaction = "GPA.STANDIN-" + Guid.NewGuid().ToString("N").Substring(0, 20);
            lock (issuedTransactions) issuedTransactions.Add(transaction);
            product.transactionID = transaction;
            // The receipt is a pipe-joined line that only CrossPlatformValidator here reads. Unity
            // IAP's receipt is JSON with Store, TransactionID and Payload fields, so code that
            // parses the receipt as JSON gets nothing usable from this one.
            product.receipt = string.Join("|", ReceiptMarker, Application.bundleIdentifier, product.definition.id, transaction,
                DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture));
            Engine.Post(() => listener.ProcessPurchase(new PurchaseEventArgs(product)));
        }

        internal static bool Issued(string transaction) { lock (issuedTransactions) return issuedTransactions.Contains(transaction); }

        public T GetExtension<T>() where T : IStoreExtension =>
            this is T t ? t : throw new ArgumentException("no store extension " + typeof(T).Name);

        public void RegisterPurchaseDeferredListener(Action<Product> callback) { deferredListener = callback; }

        /// <summary>iap_catalog.txt beside the program: id, title, description, price string, price, currency.</summary>
        internal static Dictionary<string, ProductMetadata> ReadCatalog()
        {
            var catalog = new Dictionary<string, ProductMetadata>();
            string path = Path.Combine(AppContext.BaseDirectory, "iap_catalog.txt");
            if (!File.Exists(path)) { Debug.LogError("Store: no catalog at " + path); return catalog; }
            foreach (string line in File.ReadAllLines(path))
            {
                if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
                string[] f = line.Split('\t');
                if (f.Length != 6 || !decimal.TryParse(f[4], NumberStyles.Number, CultureInfo.InvariantCulture, out decimal price)) continue;
                catalog[f[0]] = new ProductMetadata(f[1], f[2], f[3], price, f[5]);
            }
            return catalog;
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public enum GooglePurchaseState { Purchased }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        internal GooglePlayReceipt(string productID, string transactionID, string packageName, string purchaseToken, DateTime purchaseDate)
        {
            this.productID = productID; this.transactionID = transactionID; this.packageName = packageName;
            this.purchaseToken = purchaseToken; this.purchaseDate = purchaseDate;
        }
        public string productID { get; }
        public string transactionID { get; }
        public string packageName { get; }
        public string purchaseToken { get; }
        public DateTime purchaseDate { get; }
        /// <summary>
        /// This is always Purchased in this stub, unlike Unity IAP, which reads the state from the
        /// receipt.
        /// </summary>
        public GooglePurchaseState purchaseState => GooglePurchaseState.Purchased;
    }

    /// <summary>Apple's receipt: the Android store issues none.</summary>
    public class AppleInAppPurchaseReceipt : IPurchaseReceipt
    {
        AppleInAppPurchaseReceipt() { }
        public string productID { get; private set; }
        public DateTime purchaseDate { get; private set; }
        public string transactionID { get; private set; }
        public string originalTransactionIdentifier { get; private set; }
        public DateTime subscriptionExpirationDate { get; private set; }
        public DateTime cancellationDate { get; private set; }
        public int quantity { get; private set; }
    }

    /// <summary>Accepts only receipts the stand-in store issued for this app; throws otherwise.
    /// The store keys are not used (the tangles hold none here).</summary>
    public class CrossPlatformValidator
    {
        readonly string appBundleId;

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
            this.appBundleId = appBundleId;
        }

        public IPurchaseReceipt[] Validate(string receipt)
        {
            string[] f = (receipt ?? string.Empty).Split('|');
            if (f.Length != 5 || f[0] != StandInStore.ReceiptMarker)
                throw new IAPSecurityException("receipt not issued by this store");
            if (f[1] != appBundleId)
                throw new IAPSecurityException("receipt is for " + f[1] + ", not " + appBundleId);
            if (!StandInStore.Issued(f[3]))
                throw new IAPSecurityException("unknown transaction " + f[3]);
            DateTime date = DateTime.Parse(f[4], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            return new IPurchaseReceipt[] { new GooglePlayReceipt(f[2], f[3], f[1], f[3], date) };
        }
    }

    /// <summary>Unity IAP's generated obfuscated Google Play key: none is held here.</summary>
    public class GooglePlayTangle
    {
        public static byte[] Data() => new byte[0];
    }

    /// <summary>Unity IAP's generated obfuscated Apple root certificate: none is held here.</summary>
    public class AppleTangle
    {
        public static byte[] Data() => new byte[0];
    }
}
