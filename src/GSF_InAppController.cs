/*
 * Runs store purchases for the entries in inAppProducts and applies their rewards. BuyInAppProduct
 * stores the pending index and callback, then asks the billing plugin for that ItemKey. The finish
 * event, subscribed only while the component is enabled, is matched against the pending entry; it
 * logs a business event and either removes ads or credits coins and saves, before calling the
 * callback. Restored purchases only re-apply ads removal. One purchase can be pending at a time,
 * because a new request overwrites the stored index and callback.
 */
using System;
using GameAnalyticsSDK.Events;
using UnityEngine;
using VoxelBusters.NativePlugins;

/// <summary>
/// The index in inAppProducts is the product index callers pass: ItemKey is the store's product
/// id, AmountToGive the coins a purchase credits. Product 0 removes ads.
/// </summary>
public class GSF_InAppController : MonoBehaviour
{
    public static GSF_InAppController Instance { get; private set; }

    public VirtualItem[] inAppProducts;

    private int productIndex;
    private Action onPurchased;

    void Awake()
    {
        if (Instance == null)
        {
            // The first instance becomes Instance; any later one only logs an error and leaves
            // Instance as it was.
            Instance = this;
        }
        else
        {
            Debug.LogError("Another instance of GSF_InAppController is already present in the scene.");
        }
    }

    void OnEnable()
    {
        Billing.DidFinishProductPurchaseEvent += OnDidFinishProductPurchase;
        Billing.DidFinishRestoringPurchasesEvent += OnDidFinishRestoringPurchases;
    }

    void OnDisable()
    {
        Billing.DidFinishProductPurchaseEvent -= OnDidFinishProductPurchase;
        Billing.DidFinishRestoringPurchasesEvent -= OnDidFinishRestoringPurchases;
    }

    public void BuyInAppProduct(int index, Action onPurchased)
    {
        productIndex = index;
        this.onPurchased = onPurchased;
        // Throws if index is outside inAppProducts, before any request reaches the store.
        NPBinding.Billing.BuyProduct(inAppProducts[index].ItemKey);
    }

    public void RestorePurchases()
    {
        NPBinding.Billing.RestorePurchases();
    }

    void OnDidFinishProductPurchase(BillingTransaction transaction)
    {
        // Ignores any finished transaction whose product id differs from the pending entry's
        // ItemKey.
        if (transaction.ProductIdentifier != inAppProducts[productIndex].ItemKey)
        {
            return;
        }

        if (transaction.TransactionState == eBillingTransactionState.PURCHASED)
        {
            GA_Business.NewEvent("USD", inAppProducts[productIndex].Price, "InApp", transaction.ProductIdentifier, "Shop");
            // Index 0 removes ads even if its AmountToGive is set. Other entries credit coins only
            // when AmountToGive is above 0.
            if (productIndex == 0)
            {
                RemoveAds();
            }
            else if (inAppProducts[productIndex].AmountToGive > 0)
            {
                SaveData.Instance.Coins += inAppProducts[productIndex].AmountToGive;
                GSF_SaveLoad.SaveProgress();
            }

            if (onPurchased != null)
            {
                onPurchased();
            }
        }
        else if (transaction.TransactionState == eBillingTransactionState.FAILED)
        {
            // On failure, only an alert is shown; the callback is not called and nothing is
            // credited.
            NPBinding.UI.ShowAlertDialogWithSingleButton("Purchase failed", "The purchase could not be completed.", "OK", null);
        }
    }

    void OnDidFinishRestoringPurchases(BillingTransaction[] transactions, string error)
    {
        foreach (BillingTransaction transaction in transactions)
        {
            if (transaction.TransactionState == eBillingTransactionState.RESTORED && transaction.ProductIdentifier == inAppProducts[0].ItemKey)
            {
                RemoveAds();
            }
        }
    }

    void RemoveAds()
    {
        PlayerPrefs.SetInt("REMOVE_ADS", 1);
        // Saved at once, so GSF_AdsManager's next check reads 1 and skips interstitials and
        // banners.
        PlayerPrefs.Save();
        GSF_AdsManager.HideBanner();
    }
}
