using System.Collections.Generic;
using ObviVo.Unity.Helpers.PlayerData.Perk;

namespace ObviVo.Unity.Helpers.PlayerData
{
    /// <summary>
    /// Typed player data update built by PlayerDataUpdatedDataPre.Build. The lists start empty so
    /// Build can add to them; perkItems is set by Build and may stay null.
    /// </summary>
    public class PlayerDataUpdatedData
    {
        public string reason;
        public int bundleId;
        public int gachaId;
        public List<PerkItem> perkItems;
        public List<PlayerItem> items = new List<PlayerItem>();
        public List<UniquePlayerItem> uniqueItems = new List<UniquePlayerItem>();
        public List<PlayerCurrency> currencies = new List<PlayerCurrency>();
        public List<string> claimedContainers = new List<string>();
        public List<string> claimedMissions = new List<string>();
    }
}
