// Stand-in for Unity Analytics (UnityEngine.Analytics): events are not sent anywhere; each is recorded in
// AnalyticsEvent.SentEvents, in the order sent, and answered Ok.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }

    public static class AnalyticsEvent
    {
        /// <summary>Every event the game sent (name, copy of its parameters), oldest first.</summary>
        public static readonly List<KeyValuePair<string, Dictionary<string, object>>> SentEvents = new List<KeyValuePair<string, Dictionary<string, object>>>();

        public static AnalyticsResult Custom(string eventName, IDictionary<string, object> eventData = null)
        {
            var data = eventData != null ? new Dictionary<string, object>(eventData) : new Dictionary<string, object>();
            SentEvents.Add(new KeyValuePair<string, Dictionary<string, object>>(eventName, data));
            return AnalyticsResult.Ok;
        }
    }
}
