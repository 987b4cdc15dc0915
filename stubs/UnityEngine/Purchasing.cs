// Stand-in for the engine's billing service (UnityEngine.Purchasing): every purchase answers unpaid unless a test's own call says otherwise.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ProductUnavailable,
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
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
        internal readonly List<string> products = new List<string>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// The product type is ignored, unlike Unity, which keeps it in the product definition;
        /// only the id is recorded, for InitiatePurchase to check.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(id);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Unity initializes asynchronously and hands OnInitialized a working extension
            // provider; this stub calls it at once, before Initialize returns, with null
            // extensions, and never calls OnInitializeFailed.
            listener.OnInitialized(new StandInStore(listener, builder.products), null);
        }
    }

    /// <summary>
    /// The store: nobody pays here, so each purchase fails as declined. Only a test sets Paid, and the scene ending clears it.
    /// </summary>
    public class StandInStore : IStoreController
    {
        public static bool Paid;
        private readonly IStoreListener listener;
        private readonly List<string> products;

        static StandInStore()
        {
            EnginePlayer.SceneEnded += () => Paid = false;
        }

        internal StandInStore(IStoreListener listener, List<string> products)
        {
            this.listener = listener;
            this.products = products;
        }

        public void InitiatePurchase(string productId)
        {
            Product product = new Product { definition = new ProductDefinition { id = productId } };
            if (!products.Contains(productId)) listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
            else if (!Paid) listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            else listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }
    }
}
