// Stand-in for Unity's purchasing API and the store behind it: a billing service, not rebuilt. It
// answers every purchase as not paid; only a test's own call may set storePays.
namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        NonConsumable,
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined,
    }

    public enum PurchaseProcessingResult
    {
        Complete,
    }

    public class Product
    {
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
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
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        public static ConfigurationBuilder Instance(StandardPurchasingModule first) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type) => this;
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// False unless a test sets it: the store then completes purchases instead of declining them.
        /// </summary>
        public static bool storePays;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) => listener.OnInitialized(new Store(listener), null);

        class Store : IStoreController
        {
            readonly IStoreListener listener;

            public Store(IStoreListener listener) => this.listener = listener;

            public void InitiatePurchase(string productId)
            {
                if (storePays)
                {
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = new Product() });
                }
                else
                {
                    listener.OnPurchaseFailed(new Product(), PurchaseFailureReason.PaymentDeclined);
                }
            }
        }
    }
}
