/*
 * Registers one non-consumable product at Awake and keeps the store controller once Unity IAP
 * reports it ready; until then BuyNoAds does nothing. Every processed purchase sets the noAds pref
 * to 1, whichever product it is for.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Sells the no-ads product through Unity's purchasing API; a completed purchase is saved as "noAds".
/// </summary>
public class AdsManager : BaseGameManager<AdsManager>, IStoreListener
{
    /// <summary>
    /// Must be set before Awake, which registers it with the store.
    /// </summary>
    public string noAdsProductId;

    private IStoreController storeController;

    private void Awake()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(noAdsProductId, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyNoAds()
    {
        if (storeController != null)
        {
            storeController.InitiatePurchase(noAdsProductId);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Store not initialized: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // Returning Complete tells Unity IAP the purchase is handled, so it is not delivered
        // again.
        PlayerPrefs.SetInt("noAds", 1);
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("No-ads purchase failed: " + failureReason);
    }
}
