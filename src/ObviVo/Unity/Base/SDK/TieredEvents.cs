/*
 * Defines data models for tiered events: event definitions with their tiers and each tier's
 * rewards, player progress per event, and the shapes returned when showing progress or claiming
 * rewards. ShowProgressResponse and ClaimRewardData extend TieredEventProgress, adding a url or a
 * list of tier ids with their rewards.
 */
using System.Collections.Generic;

namespace ObviVo.Unity.Base.SDK
{
    public class TieredEvent
    {
        public int id;
        public string name;
        public string type;
        public long startDate;
        public long endDate;
        public string imageUrl;
        public List<TieredEventTier> tiers;
    }

    public class TieredEventTier
    {
        public int id;
        public string name;
        public int entityId;
        public string entityType;
        public int entityTierStart;
        public int entityTierEnd;
        public string imageUrl;
        public List<TieredEventReward> rewards;
    }

    public class TieredEventProgress
    {
        public int tieredEventId;
        public int currentTierId;
        public int previousAmount;
        public int currentAmount;
        public bool completed;
        public List<int> completedTiers;
        public List<int> claimableTiers;
    }

    public class ShowProgressResponse : TieredEventProgress
    {
        public string url;
    }

    public class TieredEventReward
    {
        public int id;
        public string imageUrl;
        public string type;
        public int amount;
    }

    /// <summary>
    /// Both dictionaries start empty and are keyed by int. TieredEventsResponseData holds the same
    /// element types as plain lists.
    /// </summary>
    public class TieredEventsOverview
    {
        public Dictionary<int, TieredEvent> tieredEvents = new Dictionary<int, TieredEvent>();
        public Dictionary<int, TieredEventProgress> progress = new Dictionary<int, TieredEventProgress>();
    }

    public class TieredEventsResponseData
    {
        public List<TieredEvent> tieredEvents;
        public List<TieredEventProgress> progress;
    }

    public class TieredEventTierRewardData
    {
        public int id;
        public List<TieredEventReward> rewards;
    }

    public class ClaimRewardData : TieredEventProgress
    {
        /// <summary>
        /// This tiers list holds only tier ids with rewards, not full TieredEventTier objects.
        /// </summary>
        public List<TieredEventTierRewardData> tiers;
    }
}
