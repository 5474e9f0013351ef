// Stand-in for VoxelBusters Native Plugins: native alerts, the rate-my-app prompt and the store, logged; the store answers unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.UI;

public class NPBinding
{
    public static UIHandler UI { get; } = new UIHandler();
    public static Utility Utility { get; } = new Utility();
    public static Billing Billing { get; } = new Billing();
}

namespace VoxelBusters.NativePlugins.UI
{
    public delegate void AlertDialogCompletion(string buttonPressed);

    public class UIHandler
    {
        /// <summary>Logs the dialog and answers with its one button.</summary>
        public void ShowAlertDialogWithSingleButton(string title, string message, string button, AlertDialogCompletion onCompletion)
        {
            Debug.Log("Alert dialog: " + title + ": " + message + " [" + button + "]");
            if (onCompletion != null)
            {
                // The completion runs at once, inside the call, where a native dialog answers only
                // after the player taps.
                onCompletion(button);
            }
        }
    }
}

namespace VoxelBusters.NativePlugins
{
    public class Utility
    {
        public RateMyApp RateMyApp { get; } = new RateMyApp();
    }

    public class RateMyApp
    {
        public void AskForReviewNow()
        {
            Debug.Log("Rate my app: asking the player for a review in the store");
        }
    }

    public enum eBillingTransactionState
    {
        PURCHASED,
        FAILED,
        RESTORED
    }

    public class BillingTransaction
    {
        public string ProductIdentifier { get; internal set; }
        public eBillingTransactionState TransactionState { get; internal set; }
    }

    /// <summary>The store. It answers unpaid unless a test sets TestPurchasesSucceed.</summary>
    public class Billing
    {
        public static bool TestPurchasesSucceed;
        public static event Action<BillingTransaction> DidFinishProductPurchaseEvent;
        public static event Action<BillingTransaction[], string> DidFinishRestoringPurchasesEvent;

        private readonly List<string> bought = new List<string>();

        public void BuyProduct(string productId)
        {
            eBillingTransactionState state = TestPurchasesSucceed ? eBillingTransactionState.PURCHASED : eBillingTransactionState.FAILED;
            if (TestPurchasesSucceed && !bought.Contains(productId))
            {
                bought.Add(productId);
            }
            Debug.Log("Billing: purchase of " + productId + " " + state);
            // The purchase event fires inside BuyProduct, before it returns, where a real store
            // answers later.
            if (DidFinishProductPurchaseEvent != null)
            {
                DidFinishProductPurchaseEvent(new BillingTransaction { ProductIdentifier = productId, TransactionState = state });
            }
        }

        public void RestorePurchases()
        {
            BillingTransaction[] restored = (TestPurchasesSucceed ? bought : new List<string>()).ConvertAll(delegate (string id)
            {
                return new BillingTransaction { ProductIdentifier = id, TransactionState = eBillingTransactionState.RESTORED };
            }).ToArray();
            string error = TestPurchasesSucceed ? null : "No purchases to restore";
            Debug.Log("Billing: restored " + restored.Length + " purchases" + (error == null ? "" : ": " + error));
            if (DidFinishRestoringPurchasesEvent != null)
            {
                DidFinishRestoringPurchasesEvent(restored, error);
            }
        }
    }
}
