// Stand-in for Unity IAP (UnityEngine.Purchasing; the billing service): no store is reached and
// nothing is charged. Initialize answers OnInitialized at once with a controller holding the added
// products; InitiatePurchase answers unpaid (OnPurchaseFailed, UserCancelled). Stand-in only:
// a test may set StandardPurchasingModule.PayNextPurchase, which makes the next InitiatePurchase
// pay (ProcessPurchase); the game and the host never set it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        /// <summary>
        /// Only Consumable exists here; Unity IAP also has NonConsumable and Subscription.
        /// </summary>
        Consumable
    }

    // The stand-in's store never fails to start.
    public enum InitializationFailureReason
    {
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        /// <summary>
        /// Only UserCancelled exists here; Unity IAP has further reasons such as
        /// PurchasingUnavailable and PaymentDeclined.
        /// </summary>
        UserCancelled
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    // Store-specific product ids: { id, store names... }.
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
            {
                byStore[store] = id;
            }
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return byStore.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }

        public ProductDefinition(string id, string storeSpecificId)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public bool availableToPurchase { get; private set; }

        public Product(ProductDefinition definition, bool availableToPurchase)
        {
            this.definition = definition;
            this.availableToPurchase = availableToPurchase;
        }
    }

    public class ProductCollection
    {
        readonly List<Product> products;

        public ProductCollection(List<Product> products)
        {
            this.products = products;
        }

        public Product WithID(string id)
        {
            return products.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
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

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public class StandardPurchasingModule
    {
        // Stand-in only, for tests: the next InitiatePurchase consumes it (sets it back to false)
        // and pays (ProcessPurchase) instead of answering unpaid.
        public static bool PayNextPurchase;

        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            // The module argument is ignored, and each call gives a fresh, empty builder.
            return new ConfigurationBuilder();
        }

        // The stand-in plays the Google Play store: its store-specific id is used when given.
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs = null)
        {
            string storeSpecificId = id;
            if (storeIDs != null)
            {
                foreach (KeyValuePair<string, string> pair in storeIDs)
                {
                    if (pair.Key == GooglePlay.Name)
                    {
                        storeSpecificId = pair.Value;
                    }
                }
            }
            products.RemoveAll(p => p.definition.id == id);
            // Every product is marked available to purchase and carries no price or title
            // metadata, whereas Unity IAP fills these from the store's answer.
            products.Add(new Product(new ProductDefinition(id, storeSpecificId), true));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;

            public ProductCollection products { get; private set; }

            public Store(IStoreListener listener, List<Product> products)
            {
                this.listener = listener;
                this.products = new ProductCollection(new List<Product>(products));
            }

            public void InitiatePurchase(Product product)
            {
                bool pay = StandardPurchasingModule.PayNextPurchase;
                StandardPurchasingModule.PayNextPurchase = false;
                if (pay)
                {
                    Debug.Log("Purchasing stand-in: '" + product.definition.id + "' paid (test)");
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    Debug.Log("Purchasing stand-in: '" + product.definition.id + "' not paid");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                }
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                return this is T extension ? extension : default(T);
            }

            // Nothing was ever paid, so there is nothing to restore.
            public void RestoreTransactions(Action<bool> callback)
            {
                if (callback != null)
                {
                    callback(true);
                }
            }
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, builder.products);
            listener.OnInitialized(store, store);
        }
    }
}
