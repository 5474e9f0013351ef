// Stand-in for the GameAnalytics SDK: each event is logged as the collector would receive it.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Start,
        Complete
    }

    public class GameAnalytics
    {
        public static void Initialize()
        {
            Wrapper.GA_Wrapper.Send("{\"category\":\"user\"}");
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            Wrapper.GA_Wrapper.Send("{\"category\":\"progression\",\"event_id\":\"" + progressionStatus + ":" + progression01 + "\"}");
        }
    }
}

namespace GameAnalyticsSDK.Wrapper
{
    public class GA_Wrapper
    {
        public static void AddBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType)
        {
            Send(Business(currency, amount, itemType, itemId, cartType) + "}");
        }

        public static void AddBusinessEventWithReceipt(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string store, string signature)
        {
            Send(Business(currency, amount, itemType, itemId, cartType) + ",\"receipt_info\":{\"receipt\":\"" + receipt + "\",\"store\":\"" + store + "\",\"signature\":\"" + signature + "\"}}");
        }

        private static string Business(string currency, int amount, string itemType, string itemId, string cartType)
        {
            return "{\"category\":\"business\",\"event_id\":\"" + itemType + ":" + itemId + "\",\"amount\":" + amount + ",\"currency\":\"" + currency + "\",\"cart_type\":\"" + cartType + "\"";
        }

        internal static void Send(string json)
        {
            // The event only reaches the Unity log; the GameAnalytics SDK sends its events on to
            // GameAnalytics' servers.
            Debug.Log("GameAnalytics event: " + json);
        }
    }
}
