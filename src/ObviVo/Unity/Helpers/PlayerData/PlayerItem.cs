/*
 * Read-only models of the entries of a player data update: stackable items, unique item instances
 * and currency balances, which PlayerDataUpdatedData collects in its items, uniqueItems and
 * currencies lists. Each class only stores what its constructor receives and exposes it through
 * getters, with no checks or conversions, so any defaulting or validation has to happen in the
 * code that builds them.
 */
using System.Collections.Generic;
using ObviVo.Unity.Base.SDK;

namespace ObviVo.Unity.Helpers.PlayerData
{
    /// <summary>
    /// An item the player holds, as reported by a player data update. Values are set only in the
    /// constructor; content and properties are the lists given, not copies.
    /// </summary>
    public class PlayerItem
    {
        private int id;
        private string name;
        private string type;
        private int amount;
        private int delta;
        private int value;
        private string imageUrl;
        private string reportingName;
        private string displayName;
        private string displayDescription;
        private bool isGacha;
        /// <summary>
        /// Entries are the public, writable EvvanorGachaContent objects rather than GachaContent,
        /// so a change to one shows wherever else the list is held; EvvanorGachaContent.Clone gives
        /// a separate copy.
        /// </summary>
        private List<EvvanorGachaContent> content;
        private Dictionary<string, object> properties;
        private int limit;
        private bool isUnique;
        private int overflow;

        public int Id => id;
        public string Name => name;
        public string Type => type;
        public int Amount => amount;
        public int Delta => delta;
        public int Value => value;
        public string ImageUrl => imageUrl;
        public string ReportingName => reportingName;
        public string DisplayName => displayName;
        public string DisplayDescription => displayDescription;
        public bool IsGacha => isGacha;
        public List<EvvanorGachaContent> Content => content;
        public Dictionary<string, object> Properties => properties;
        public int Limit => limit;
        public bool IsUnique => isUnique;
        public int Overflow => overflow;

        /// <summary>
        /// Sixteen positional parameters, six of them int (id, amount, delta, value, limit,
        /// overflow) and six string, so swapped arguments of the same type still compile; pass them
        /// in the order of the fields above. Null strings, lists and dictionaries are stored as
        /// null.
        /// </summary>
        public PlayerItem(int id, string name, string type, int amount, int delta, int value, string imageUrl, string reportingName, string displayName, string displayDescription, bool isGacha, List<EvvanorGachaContent> content, Dictionary<string, object> properties, int limit, bool isUnique, int overflow)
        {
            this.id = id;
            this.name = name;
            this.type = type;
            this.amount = amount;
            this.delta = delta;
            this.value = value;
            this.imageUrl = imageUrl;
            this.reportingName = reportingName;
            this.displayName = displayName;
            this.displayDescription = displayDescription;
            this.isGacha = isGacha;
            this.content = content;
            this.properties = properties;
            this.limit = limit;
            this.isUnique = isUnique;
            this.overflow = overflow;
        }
    }

    /// <summary>
    /// One instance of a unique item, with its own uniqueId, status and uniqueProperties.
    /// </summary>
    public class UniquePlayerItem
    {
        private int id;
        private string name;
        private string type;
        private int amount;
        private int delta;
        private string imageUrl;
        private string reportingName;
        private string displayName;
        private string displayDescription;
        private bool isGacha;
        /// <summary>
        /// Shared in the same way as PlayerItem.Content: the list is the caller's, not a copy.
        /// </summary>
        private List<EvvanorGachaContent> content;
        private Dictionary<string, object> properties;
        private int limit;
        private bool isUnique;
        /// <summary>
        /// Unlike PlayerItem there is no value or overflow field; uniqueId, status and
        /// uniqueProperties instead describe this one instance.
        /// </summary>
        private string uniqueId;
        /// <summary>
        /// Kept as a raw string; nothing here parses it or limits its values.
        /// </summary>
        private string status;
        private Dictionary<string, object> uniqueProperties;

        public int Id => id;
        public string Name => name;
        public string Type => type;
        public int Amount => amount;
        public int Delta => delta;
        public string ImageUrl => imageUrl;
        public string ReportingName => reportingName;
        public string DisplayName => displayName;
        public string DisplayDescription => displayDescription;
        public bool IsGacha => isGacha;
        public List<EvvanorGachaContent> Content => content;
        public Dictionary<string, object> Properties => properties;
        public int Limit => limit;
        public bool IsUnique => isUnique;
        public string UniqueId => uniqueId;
        public string Status => status;
        public Dictionary<string, object> UniqueProperties => uniqueProperties;

        /// <summary>
        /// Seventeen positional parameters. The trailing three, uniqueId, status and
        /// uniqueProperties, follow isUnique. uniqueId and status are both strings, as are the six
        /// earlier text values, so an argument put in the wrong slot compiles without warning.
        /// </summary>
        public UniquePlayerItem(int id, string name, string type, int amount, int delta, string imageUrl, string reportingName, string displayName, string displayDescription, bool isGacha, List<EvvanorGachaContent> content, Dictionary<string, object> properties, int limit, bool isUnique, string uniqueId, string status, Dictionary<string, object> uniqueProperties)
        {
            this.id = id;
            this.name = name;
            this.type = type;
            this.amount = amount;
            this.delta = delta;
            this.imageUrl = imageUrl;
            this.reportingName = reportingName;
            this.displayName = displayName;
            this.displayDescription = displayDescription;
            this.isGacha = isGacha;
            this.content = content;
            // properties and uniqueProperties are two separate dictionaries, each stored by
            // reference. Keep item-wide settings and per-instance settings in the right one, since
            // nothing merges them.
            this.properties = properties;
            this.limit = limit;
            this.isUnique = isUnique;
            this.uniqueId = uniqueId;
            this.status = status;
            this.uniqueProperties = uniqueProperties;
        }
    }

    /// <summary>
    /// A currency balance as reported by a player data update. overflow is what went past limit.
    /// </summary>
    public class PlayerCurrency
    {
        private int id;
        private string name;
        private string type;
        /// <summary>
        /// The balance itself, passed in separately from delta; nothing here checks that the two
        /// agree.
        /// </summary>
        private int currentBalance;
        private int delta;
        private string imageUrl;
        private string displayName;
        private string displayDescription;
        private int limit;
        /// <summary>
        /// Stored as given; nothing here compares it with limit or currentBalance.
        /// </summary>
        private int overflow;

        public int Id => id;
        public string Name => name;
        public string Type => type;
        public int CurrentBalance => currentBalance;
        public int Delta => delta;
        public string ImageUrl => imageUrl;
        public string DisplayName => displayName;
        public string DisplayDescription => displayDescription;
        public int Limit => limit;
        public int Overflow => overflow;

        /// <summary>
        /// Ten positional parameters, five ints (id, currentBalance, delta, limit, overflow) and
        /// five strings. No value is range-checked, so a negative balance or overflow is stored as
        /// given.
        /// </summary>
        public PlayerCurrency(int id, string name, string type, int currentBalance, int delta, string imageUrl, string displayName, string displayDescription, int limit, int overflow)
        {
            this.id = id;
            this.name = name;
            this.type = type;
            this.currentBalance = currentBalance;
            this.delta = delta;
            this.imageUrl = imageUrl;
            this.displayName = displayName;
            this.displayDescription = displayDescription;
            this.limit = limit;
            this.overflow = overflow;
        }
    }
}
