// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): nothing is sent anywhere; each event the game reports is
// recorded, in order, in GameAnalytics.Events for the host (a test, the example) to read, and the record is
// cleared when the engine is reset.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Start,
        Complete,
        Fail
    }

    public enum GAResourceFlowType
    {
        Source,
        Sink
    }

    public static class GameAnalytics
    {
        // The stand-in's own: the events reported since the last reset, one line each:
        // "design <eventName>", "resource <Source|Sink> <currency> <amount> <itemType> <itemId>",
        // "progression <Start|Complete|Fail> <progression01>[ <progression02>[ <score>]]".
        public static readonly List<string> Events = new List<string>();

        // The stand-in's own: whether Initialize was called since the last reset.
        public static bool Initialized { get; private set; }

        static GameAnalytics()
        {
            EngineHost.Resetting += () =>
            {
                Events.Clear();
                Initialized = false;
            };
        }

        public static void Initialize()
        {
            Initialized = true;
        }

        public static void NewDesignEvent(string eventName)
        {
            Events.Add("design " + eventName);
        }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Events.Add("resource " + flowType + " " + currency + " " + amount.ToString(CultureInfo.InvariantCulture) + " " + itemType + " " + itemId);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            Events.Add("progression " + progressionStatus + " " + progression01);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02)
        {
            Events.Add("progression " + progressionStatus + " " + progression01 + " " + progression02);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, int score)
        {
            Events.Add("progression " + progressionStatus + " " + progression01 + " " + progression02 + " " + score);
        }
    }
}
