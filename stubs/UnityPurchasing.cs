// Stand-in for Unity IAP (a billing service, not rebuilt). The store holds the products it was
// configured with, none paid for; every purchase asked of it answers unpaid. Only a test's own call
// to CompletePurchase completes one.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, PaymentDeclined, ProductUnavailable, Unknown }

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

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class ProductDefinition
    {
        public string id, storeSpecificId;
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool hasReceipt;
        public bool availableToPurchase = true;
    }

    public class ProductCollection
    {
        internal List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal List<string> ids = new List<string>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            // The module argument is ignored here. In Unity IAP the module selects the store the
            // products are configured for.
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            // The product type is dropped, so every product in this stub behaves the same whatever
            // its type.
            ids.Add(id);
            return this;
        }
    }

    public class UnityPurchasing : IStoreController, IExtensionProvider, IAppleExtensions
    {
        static UnityPurchasing store;
        IStoreListener listener;
        ProductCollection collection = new ProductCollection();

        public ProductCollection products { get { return collection; } }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            store = new UnityPurchasing { listener = listener };
            foreach (string id in builder.ids) store.collection.all.Add(Named(id));
            // OnInitialized is called at once, inside Initialize. Unity IAP reports it later and
            // asynchronously, once the store has answered.
            listener.OnInitialized(store, store);
        }

        static Product Named(string id)
        {
            return new Product { definition = new ProductDefinition { id = id, storeSpecificId = id } };
        }

        public void InitiatePurchase(Product product)
        {
            listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>()
        {
            return (T)(object)this;
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            // The callback gets true at once and no store is asked. Unity's Apple extension
            // reports only after the App Store restore has run.
            callback(true);
        }

        /// <summary>For tests only: the store completes a paid purchase of this product (one it was not
        /// configured with too), which then holds a receipt.</summary>
        public static void CompletePurchase(string productId)
        {
            Product product = store.collection.WithID(productId) ?? Named(productId);
            product.hasReceipt = true;
            store.listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }
    }
}
