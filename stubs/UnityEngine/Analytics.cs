// Stand-in for Unity Analytics (UnityEngine.Analytics): nothing is sent anywhere; each custom event is recorded,
// in order, with a copy of its data in Analytics.Events for the host (a test, the example) to read, and the
// record is cleared when the engine is reset.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        // The stand-in's own: the custom events sent since the last reset (name, and the data sent, or empty).
        public static readonly List<KeyValuePair<string, Dictionary<string, object>>> Events = new List<KeyValuePair<string, Dictionary<string, object>>>();

        static Analytics()
        {
            EngineHost.Resetting += () => Events.Clear();
        }

        public static AnalyticsResult CustomEvent(string customEventName)
        {
            Events.Add(new KeyValuePair<string, Dictionary<string, object>>(customEventName, new Dictionary<string, object>()));
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Events.Add(new KeyValuePair<string, Dictionary<string, object>>(customEventName, new Dictionary<string, object>(eventData)));
            return AnalyticsResult.Ok;
        }
    }
}
