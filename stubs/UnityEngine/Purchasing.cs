// Stand-in for Unity IAP, a billing service (not rebuilt here). The store answers unpaid: a purchase
// ends in OnPurchaseFailed. Only a test's own call sets approvesPurchases; then it calls ProcessPurchase.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing {
    public enum ProductType {
        Consumable,
        NonConsumable
    }

    public enum InitializationFailureReason {
        PurchasingUnavailable
    }

    public enum PurchaseProcessingResult {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason {
        PaymentDeclined
    }

    public interface IStoreListener {
        void OnInitialized (IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed (InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args);
        void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController {
        ProductCollection products { get; }
        void InitiatePurchase (Product product);
    }

    public interface IStoreExtension {
    }

    public interface IAppleExtensions : IStoreExtension {
        void RestoreTransactions (Action<bool> callback);
    }

    public interface IExtensionProvider {
        T GetExtension<T> () where T : IStoreExtension;
    }

    public class ProductDefinition {
        public string id;
        public string storeSpecificId;
    }

    public class Product {
        public ProductDefinition definition;
        public bool availableToPurchase = true;
    }

    public class ProductCollection {
        internal List<Product> all = new List<Product>();

        public Product WithID (string id) {
            return all.Find(product => product.definition.id == id);
        }
    }

    public class PurchaseEventArgs {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule {
        public static StandardPurchasingModule Instance () {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder {
        internal ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance (StandardPurchasingModule module) {
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// The product type is ignored here, while Unity IAP keeps it in the product's definition.
        /// </summary>
        public ConfigurationBuilder AddProduct (string id, ProductType type) {
            products.all.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id } });
            return this;
        }
    }

    public static class UnityPurchasing {
        public static bool approvesPurchases;

        public static void Initialize (IStoreListener listener, ConfigurationBuilder builder) {
            var store = new Store { listener = listener, products = builder.products };
            // OnInitialized is called at once, inside Initialize; in Unity IAP initialization
            // finishes later and can end in OnInitializeFailed.
            listener.OnInitialized(store, store);
        }

        // No platform store here has extensions to give.
        private class Store : IStoreController, IExtensionProvider {
            public IStoreListener listener;

            public ProductCollection products { get; set; }

            public void InitiatePurchase (Product product) {
                if (approvesPurchases) {
                    // The returned result is dropped, so Pending acts like Complete here, unlike
                    // Unity IAP, which keeps a pending purchase until it is confirmed.
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                } else {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            }

            public T GetExtension<T> () where T : IStoreExtension {
                return default(T);
            }
        }
    }
}
