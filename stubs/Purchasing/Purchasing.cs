// Stand-in for Unity IAP (namespaces UnityEngine.Purchasing and UnityEngine.Purchasing.Extension):
// a billing service that is not paid for. Initialization answers OnInitialized with the products the
// configuration builder was given; every purchase answers OnPurchaseFailed (PaymentDeclined) unless a
// test sets StandardPurchasingModule.TestApprovePurchases.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension {
    public interface IPurchasingModule {
    }

    public interface IStoreConfiguration {
    }

    public interface IStoreExtension {
    }
}

namespace UnityEngine.Purchasing {
    public enum ProductType {
        Consumable,
        NonConsumable
    }

    public enum PurchaseProcessingResult {
        Complete
    }

    public enum PurchaseFailureReason {
        PaymentDeclined
    }

    public enum InitializationFailureReason {
    }

    public interface IStoreListener {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IGooglePlayConfiguration : IStoreConfiguration {
        void SetPublicKey(string key);
    }

    public interface IAppleExtensions : IStoreExtension {
        void RestoreTransactions(Action<bool> callback);
    }

    public class GooglePlay {
        public const string Name = "GooglePlay";
    }

    public class AppleAppStore {
        public const string Name = "AppleAppStore";
    }

    public class ProductDefinition {
        public string id { get; private set; }

        public ProductDefinition(string id) {
            this.id = id;
        }
    }

    public class ProductMetadata {
        public string localizedPriceString { get; private set; }

        public ProductMetadata(string priceString) {
            this.localizedPriceString = priceString;
        }
    }

    public class Product {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }

        internal Product(ProductDefinition definition, ProductMetadata metadata) {
            this.definition = definition;
            this.metadata = metadata;
            // Every product is marked available here; Unity IAP marks a product unavailable when
            // the store does not offer it.
            this.availableToPurchase = true;
        }
    }

    public class ProductCollection {
        private readonly List<Product> products;

        internal ProductCollection(List<Product> products) {
            this.products = products;
        }

        public Product WithID(string id) {
            return products.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product purchasedProduct) {
            this.purchasedProduct = purchasedProduct;
        }
    }

    /// <summary>Store specific ids of a product: { id, storeName } pairs.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>> {
        private readonly Dictionary<string, string> ids = new Dictionary<string, string>();

        public void Add(string id, params string[] stores) {
            foreach (var store in stores) {
                ids[store] = id;
            }
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() {
            return ids.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }
    }

    public class StandardPurchasingModule : IPurchasingModule {
        /// <summary>Test hook (not Unity IAP's): while true a purchase goes through. Only tests set it.</summary>
        public static bool TestApprovePurchases = false;

        private static StandardPurchasingModule instance;

        public static StandardPurchasingModule Instance() {
            if (instance == null) {
                instance = new StandardPurchasingModule();
            }
            return instance;
        }
    }

    public class ConfigurationBuilder {
        private readonly List<ProductDefinition> productList = new List<ProductDefinition>();
        private readonly GooglePlayConfiguration googlePlay = new GooglePlayConfiguration();

        private ConfigurationBuilder() {
        }

        /// <summary>
        /// The modules are ignored here, whereas Unity IAP uses them to choose the stores it talks
        /// to.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) {
            return new ConfigurationBuilder();
        }

        internal List<ProductDefinition> ProductList { get { return productList; } }

        /// <summary>
        /// Only the id is kept: the product type and store-specific ids are dropped, so consumables
        /// and non-consumables look alike here, unlike Unity IAP, which keeps both.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs) {
            productList.RemoveAll(p => p.id == id);
            productList.Add(new ProductDefinition(id));
            return this;
        }

        public T Configure<T>() where T : IStoreConfiguration {
            if (googlePlay is T) {
                return (T)(object)googlePlay;
            }
            throw new ArgumentException("No store configuration of type " + typeof(T).Name);
        }

        private class GooglePlayConfiguration : IGooglePlayConfiguration {
            public void SetPublicKey(string key) {
            }
        }
    }

    public static class UnityPurchasing {
        /// <summary>Answers listener.OnInitialized at once with the builder's products.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
            var list = new List<Product>();
            for (int i = 0; i < builder.ProductList.Count; i++) {
                var def = builder.ProductList[i];
                // A plain price from the product's position: $0.99, $1.99, ...
                string priceString = "$" + (i + 0.99m).ToString("0.00", CultureInfo.InvariantCulture);
                // The metadata carries only this made-up price; Unity IAP fills it from the
                // store's own product listing.
                list.Add(new Product(def, new ProductMetadata(priceString)));
            }
            var controller = new StoreController(listener, new ProductCollection(list));
            Debug.Log("UnityPurchasing: initialized with " + list.Count + " products");
            listener.OnInitialized(controller, new ExtensionProvider());
        }

        private class StoreController : IStoreController {
            private readonly IStoreListener listener;
            private readonly ProductCollection productCollection;

            public StoreController(IStoreListener listener, ProductCollection products) {
                this.listener = listener;
                this.productCollection = products;
            }

            public ProductCollection products { get { return productCollection; } }

            public void InitiatePurchase(Product product) {
                if (StandardPurchasingModule.TestApprovePurchases) {
                    Debug.Log("UnityPurchasing: purchase of " + product.definition.id + " approved (test)");
                    // The result of ProcessPurchase is not read here; Unity IAP treats a Pending
                    // answer as a purchase to be finished later.
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                    return;
                }
                Debug.Log("UnityPurchasing: purchase of " + product.definition.id + " declined: the store is unpaid");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }

        private class ExtensionProvider : IExtensionProvider, IAppleExtensions {
            public T GetExtension<T>() where T : IStoreExtension {
                if (this is T) {
                    return (T)(object)this;
                }
                return default(T);
            }

            /// <summary>
            /// Nothing is restored and the callback gets true at once; on Apple stores, Unity IAP
            /// first replays earlier purchases through ProcessPurchase.
            /// </summary>
            public void RestoreTransactions(Action<bool> callback) {
                Debug.Log("UnityPurchasing: nothing to restore");
                if (callback != null) {
                    callback(true);
                }
            }
        }
    }
}
