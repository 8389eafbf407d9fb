// Stand-in for the GameAnalytics SDK (namespace GameAnalyticsSDK): only the members the scripts call.
// Nothing is sent anywhere: each event is recorded, in order, in GameAnalytics.Events.
using System.Collections.Generic;

namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType { Source, Sink }
    public enum GAProgressionStatus { Start, Complete, Fail }

    /// <summary>One recorded event: its kind ("Design", "Progression", "Resource", "Business",
    /// "BusinessGooglePlay", "CustomDimension01".."03"), its text fields and its value.</summary>
    public class GAEvent
    {
        public string Kind;
        public string[] Fields;
        public double? Value;
        public override string ToString() => Kind + " " + string.Join(":", Fields) + (Value.HasValue ? " = " + Value : "");
    }

    public static class GameAnalytics
    {
        public static readonly List<GAEvent> Events = new List<GAEvent>();

        /// <summary>
        /// Each event is kept exactly as given, with no checks, whereas the SDK validates events
        /// (resource currencies and item types, for example, must be declared in its settings) and
        /// drops those that fail.
        /// </summary>
        static void Record(string kind, double? value, params string[] fields) => Events.Add(new GAEvent { Kind = kind, Fields = fields, Value = value });

        public static void NewDesignEvent(string eventName) => Record("Design", null, eventName);
        public static void NewDesignEvent(string eventName, float eventValue) => Record("Design", eventValue, eventName);

        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02, string progression03, int score)
            => Record("Progression", score, status.ToString(), progression01, progression02, progression03);

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
            => Record("Resource", amount, flowType.ToString(), currency, itemType, itemId);

        public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType)
            => Record("Business", amount, currency, itemType, itemId, cartType);

        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
            => Record("BusinessGooglePlay", amount, currency, itemType, itemId, cartType, receipt, signature);

        public static void SetCustomDimension01(string customDimension) => Record("CustomDimension01", null, customDimension);
        public static void SetCustomDimension02(string customDimension) => Record("CustomDimension02", null, customDimension);
        public static void SetCustomDimension03(string customDimension) => Record("CustomDimension03", null, customDimension);
    }
}
