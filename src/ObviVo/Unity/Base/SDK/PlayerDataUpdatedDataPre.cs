/*
 * Holds a player-data update in its data-model form and converts it with Build into
 * PlayerDataUpdatedData. Build copies the scalar fields, then turns each item, unique item and
 * currency into a PlayerItem, UniquePlayerItem or PlayerCurrency through positional constructors.
 * It also copies the claimed container and mission ids. Entries keep their source order.
 */
using System.Collections.Generic;
using ObviVo.Unity.Helpers.PlayerData;
using ObviVo.Unity.Helpers.PlayerData.Perk;

namespace ObviVo.Unity.Base.SDK
{
    public class PlayerDataUpdatedDataPre
    {
        public string reason;
        public int bundleId;
        public int gachaId;
        public List<PlayerItemData> items = new List<PlayerItemData>();
        public List<UniquePlayerItemData> uniqueItems = new List<UniquePlayerItemData>();
        public List<PlayerCurrencyData> currencies = new List<PlayerCurrencyData>();
        /// <summary>
        /// Unlike the other lists, perkItems has no initializer and can be null.
        /// </summary>
        public List<PerkItem> perkItems;
        public List<string> claimedContainers = new List<string>();
        public List<string> claimedMissions = new List<string>();


        public PlayerDataUpdatedData Build()
        {
            PlayerDataUpdatedData playerDataUpdatedData = new PlayerDataUpdatedData();
            playerDataUpdatedData.reason = reason;
            playerDataUpdatedData.bundleId = bundleId;
            playerDataUpdatedData.gachaId = gachaId;
            // perkItems is handed over by reference, so the result and this object share one list.
            playerDataUpdatedData.perkItems = perkItems;

            foreach (PlayerItemData playerItemData in items)
            {
                // Arguments are positional, so their order must follow the PlayerItem constructor.
                // content and properties go over by reference, and initialValue is not passed.
                playerDataUpdatedData.items.Add(new PlayerItem(playerItemData.id, playerItemData.name, playerItemData.type,
                    playerItemData.amount, playerItemData.delta, playerItemData.value, playerItemData.imageUrl, playerItemData.reportingName,
                    playerItemData.displayName, playerItemData.displayDescription, playerItemData.isGacha, playerItemData.content,
                    playerItemData.properties, playerItemData.limit, playerItemData.isUnique, playerItemData.overflow));
            }

            foreach (UniquePlayerItemData uniquePlayerItemData in uniqueItems)
            {
                // uniqueId, status and uniqueProperties follow the shared item fields at the end,
                // and uniqueProperties is passed by reference.
                playerDataUpdatedData.uniqueItems.Add(new UniquePlayerItem(uniquePlayerItemData.id, uniquePlayerItemData.name, uniquePlayerItemData.type, uniquePlayerItemData.amount,
                    uniquePlayerItemData.delta, uniquePlayerItemData.imageUrl, uniquePlayerItemData.reportingName,
                    uniquePlayerItemData.displayName, uniquePlayerItemData.displayDescription, uniquePlayerItemData.isGacha, uniquePlayerItemData.content,
                    uniquePlayerItemData.properties, uniquePlayerItemData.limit, uniquePlayerItemData.isUnique, uniquePlayerItemData.uniqueId,
                    uniquePlayerItemData.status, uniquePlayerItemData.uniqueProperties));
            }

            foreach (PlayerCurrencyData playerCurrencyData in currencies)
            {
                // currentBalance is passed fourth, after type, and initialValue is not passed.
                playerDataUpdatedData.currencies.Add(new PlayerCurrency(playerCurrencyData.id, playerCurrencyData.name, playerCurrencyData.type,
                    playerCurrencyData.currentBalance, playerCurrencyData.delta, playerCurrencyData.imageUrl,
                    playerCurrencyData.displayName, playerCurrencyData.displayDescription, playerCurrencyData.limit, playerCurrencyData.overflow));
            }

            // Ids are added one at a time to the result's own lists, so later edits to this
            // object's lists don't reach the result.
            foreach (string claimedContainer in claimedContainers)
            {
                playerDataUpdatedData.claimedContainers.Add(claimedContainer);
            }

            foreach (string claimedMission in claimedMissions)
            {
                playerDataUpdatedData.claimedMissions.Add(claimedMission);
            }


            return playerDataUpdatedData;
        }
    }
}
