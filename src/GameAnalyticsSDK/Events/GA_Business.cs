/*
 * Forwards purchase events to GA_Wrapper without doing anything else. The Google Play variant also
 * passes a receipt, a signature and a store name that is fixed inside the method.
 */
using GameAnalyticsSDK;
using GameAnalyticsSDK.Wrapper;
using UnityEngine;

namespace GameAnalyticsSDK.Events
{
    #region GA_Business
    public static class GA_Business
    {
        public static void NewEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            // The store name is set here and not taken from the caller, so this method can only
            // record Google Play purchases.
            GA_Wrapper.AddBusinessEventWithReceipt(currency, amount, itemType, itemId, cartType, receipt, "google_play", signature);
        }

        public static void NewEvent(string currency, int amount, string itemType, string itemId, string cartType)
        {
            GA_Wrapper.AddBusinessEvent(currency, amount, itemType, itemId, cartType);
        }
    }
    #endregion
}; //namespace GameAnalyticsSDK.Events
