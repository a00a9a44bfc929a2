/*
 * Defines the player-side view of currencies and items, together with the wallet and inventory
 * that hold them. Each player type extends its definition type with running values such as balance
 * or amount, delta and overflow, and can be built from a definition or cloned. The converting
 * constructors share the definition's content list and properties dictionary by reference, while
 * the Clone methods build new ones. Gacha content entries are cloned one by one, and property
 * pairs are copied into a fresh dictionary whose values are still shared. WalletData and
 * InventoryData bundle these objects with an offset and a logic string.
 */
using System.Collections.Generic;
using ObviVo.Unity.Helpers.GameData;
using ObviVo.Unity.Helpers.PlayerData;
using ObviVo.Unity.Helpers.PlayerData.Perk;

namespace ObviVo.Unity.Base.SDK
{
    /// <summary>
    /// Player-side currency: the fields of EvvanorCurrencyData plus currentBalance, delta and
    /// overflow.
    /// </summary>
    public class PlayerCurrencyData : EvvanorCurrencyData
    {
        public int currentBalance;
        public int delta;
        public int overflow;

        public PlayerCurrencyData()
        {
        }

        /// <summary>
        /// Copies definition fields only, so currentBalance, delta and overflow stay 0 until set.
        /// </summary>
        public PlayerCurrencyData(EvvanorCurrencyData evvanorCurrencyData)
        {
            id = evvanorCurrencyData.id;
            name = evvanorCurrencyData.name;
            initialValue = evvanorCurrencyData.initialValue;
            type = evvanorCurrencyData.type;
            imageUrl = evvanorCurrencyData.imageUrl;
            displayName = evvanorCurrencyData.displayName;
            displayDescription = evvanorCurrencyData.displayDescription;
            limit = evvanorCurrencyData.limit;
        }

        /// <summary>
        /// Every field is assigned member by member, with no nested cloning.
        /// </summary>
        public PlayerCurrencyData Clone()
        {
            return new PlayerCurrencyData()
            {
                id = id,
                name = name,
                initialValue = initialValue,
                type = type,
                imageUrl = imageUrl,
                displayName = displayName,
                displayDescription = displayDescription,
                limit = limit,
                currentBalance = currentBalance,
                delta = delta,
                overflow = overflow
            };
        }
    }

    public class WalletData
    {
        /// <summary>
        /// Unlike the lists in InventoryData, currencies has no initializer and is null until
        /// assigned.
        /// </summary>
        public List<PlayerCurrencyData> currencies;
        public long offset;
        public string logic;
    }

    /// <summary>
    /// Player-side item: the fields of EvvanorItemData plus amount, delta, value and overflow.
    /// </summary>
    public class PlayerItemData : EvvanorItemData
    {
        /// <summary>
        /// These player-state fields are absent from the definition. The definition constructor
        /// leaves them 0, and Clone copies them.
        /// </summary>
        public int amount;
        public int delta;
        public int value;
        public int overflow;

        public PlayerItemData()
        {
        }

        /// <summary>
        /// content and properties are assigned, not copied, so changes through either object show
        /// in the other. amount, delta, value and overflow stay 0.
        /// </summary>
        public PlayerItemData(EvvanorItemData evvanorItemData)
        {
            id = evvanorItemData.id;
            name = evvanorItemData.name;
            initialValue = evvanorItemData.initialValue;
            type = evvanorItemData.type;
            imageUrl = evvanorItemData.imageUrl;
            displayName = evvanorItemData.displayName;
            displayDescription = evvanorItemData.displayDescription;
            isGacha = evvanorItemData.isGacha;
            content = evvanorItemData.content;
            properties = evvanorItemData.properties;
            limit = evvanorItemData.limit;
            isUnique = evvanorItemData.isUnique;
            reportingName = evvanorItemData.reportingName;
        }

        /// <summary>
        /// properties must be non-null because it is enumerated without a check. A null content is
        /// skipped, and the copy keeps whatever content its own constructor gave it.
        /// </summary>
        public PlayerItemData Clone()
        {
            PlayerItemData playerItemData =  new PlayerItemData();
            playerItemData.id = id;
            playerItemData.name = name;
            playerItemData.initialValue = initialValue;
            playerItemData.type = type;
            playerItemData.imageUrl = imageUrl;
            playerItemData.displayName = displayName;
            playerItemData.displayDescription = displayDescription;
            playerItemData.isGacha = isGacha;
            if (content != null)
            {
                List<EvvanorGachaContent> updatedContent = new List<EvvanorGachaContent>();
                foreach (EvvanorGachaContent gachaContent in content)
                {
                    // The copy gets a new list filled with each entry's Clone result rather than
                    // the source's list.
                    updatedContent.Add(gachaContent.Clone());
                }
                playerItemData.content = updatedContent;
            }
            // Keys and values are copied pair by pair into a new dictionary; the value objects
            // themselves are shared with the source.
            Dictionary<string, object> props = new Dictionary<string, object>();
            foreach (KeyValuePair<string, object> pair in properties)
            {
                props.Add(pair.Key, pair.Value);
            }
            playerItemData.properties = props;
            playerItemData.limit = limit;
            playerItemData.isUnique = isUnique;
            playerItemData.reportingName = reportingName;
            playerItemData.amount = amount;
            playerItemData.delta = delta;
            playerItemData.value = value;
            playerItemData.overflow = overflow;
            return playerItemData;
        }
    }

    /// <summary>
    /// Represents one distinct owned item. Besides the item definition, it has its own uniqueId,
    /// status and uniqueProperties, and uniqueProperties starts empty.
    /// </summary>
    public class UniquePlayerItemData : EvvanorItemData
    {
        public Dictionary<string, object> uniqueProperties = new Dictionary<string, object>();

        public string uniqueId;
        public int amount;
        public int delta;
        public string status;

        public UniquePlayerItemData()
        {
        }

        /// <summary>
        /// Builds from an Item: each GachaContent becomes a new EvvanorGachaContent appended to
        /// content in source order. initialValue and reportingName are not set from the Item.
        /// </summary>
        public UniquePlayerItemData(Item itemData)
        {
            id = itemData.Id;
            name = itemData.Name;
            type = itemData.Type;
            imageUrl = itemData.ImageUrl;
            displayName = itemData.DisplayName;
            displayDescription = itemData.DisplayDescription;
            isGacha = itemData.IsGacha;
            foreach (GachaContent gachaContent in itemData.Content)
            {
                EvvanorGachaContent evvanorGachaContent = new EvvanorGachaContent();
                evvanorGachaContent.id = gachaContent.Id;
                evvanorGachaContent.type = gachaContent.Type;
                evvanorGachaContent.amount = gachaContent.Amount;
                evvanorGachaContent.weight = gachaContent.Weight;
                evvanorGachaContent.position = gachaContent.Position;
                evvanorGachaContent.imageUrl = gachaContent.ImageUrl;

                content.Add(evvanorGachaContent);
            }
            properties = itemData.Properties;
            limit = itemData.Limit;
            isUnique = itemData.IsUnique;
            // Both converting constructors start status at "NONE"; the parameterless one leaves it
            // null.
            status = "NONE";
        }

        /// <summary>
        /// Shares content and properties with the source, as the PlayerItemData constructor does.
        /// uniqueId, amount and delta are left unset.
        /// </summary>
        public UniquePlayerItemData(EvvanorItemData evvanorItemData)
        {
            id = evvanorItemData.id;
            name = evvanorItemData.name;
            initialValue = evvanorItemData.initialValue;
            type = evvanorItemData.type;
            imageUrl = evvanorItemData.imageUrl;
            displayName = evvanorItemData.displayName;
            displayDescription = evvanorItemData.displayDescription;
            isGacha = evvanorItemData.isGacha;
            content = evvanorItemData.content;
            properties = evvanorItemData.properties;
            limit = evvanorItemData.limit;
            isUnique = evvanorItemData.isUnique;
            status = "NONE";
        }

        /// <summary>
        /// Follows PlayerItemData.Clone for content and properties and also copies uniqueProperties
        /// into a new dictionary, so properties must again be non-null.
        /// </summary>
        public UniquePlayerItemData Clone()
        {
            UniquePlayerItemData uniquePlayerItemData = new UniquePlayerItemData();
            uniquePlayerItemData.uniqueId = uniqueId;
            uniquePlayerItemData.amount = amount;
            uniquePlayerItemData.delta = delta;
            uniquePlayerItemData.status = status;
            Dictionary<string, object> uniqueProps = new Dictionary<string, object>();
            foreach (KeyValuePair<string, object> pair in uniqueProperties)
            {
                uniqueProps.Add(pair.Key, pair.Value);
            }
            uniquePlayerItemData.uniqueProperties = uniqueProps;
            uniquePlayerItemData.id = id;
            uniquePlayerItemData.name = name;
            uniquePlayerItemData.initialValue = initialValue;
            uniquePlayerItemData.type = type;
            uniquePlayerItemData.reportingName = reportingName;
            uniquePlayerItemData.displayName = displayName;
            uniquePlayerItemData.displayDescription = displayDescription;
            uniquePlayerItemData.imageUrl = imageUrl;
            uniquePlayerItemData.isGacha = isGacha;
            if (content != null)
            {
                List<EvvanorGachaContent> updatedContent = new List<EvvanorGachaContent>();
                foreach (EvvanorGachaContent gachaContent in content)
                {
                    updatedContent.Add(gachaContent.Clone());
                }
                uniquePlayerItemData.content = updatedContent;
            }
            Dictionary<string, object> props = new Dictionary<string, object>();
            foreach (KeyValuePair<string, object> pair in properties)
            {
                props.Add(pair.Key, pair.Value);
            }
            uniquePlayerItemData.properties = props;
            uniquePlayerItemData.limit = limit;
            uniquePlayerItemData.isUnique = isUnique;
            return uniquePlayerItemData;
        }
    }

    /// <summary>
    /// Both item lists start empty, so adding to a new inventory needs no null check.
    /// </summary>
    public class InventoryData
    {
        public long offset;
        public string logic;
        public List<PlayerItemData> items = new List<PlayerItemData>();
        public List<UniquePlayerItemData> uniqueItems = new List<UniquePlayerItemData>();
    }

    /// <summary>
    /// Pairs a built UniquePlayerItem with the bundle, gacha and tier ids and a reason string.
    /// </summary>
    public class PlayerDataNewUniqueItemInfo
    {
        public UniquePlayerItem uniquePlayerItem;
        public int bundleId;
        public int gachaId;
        public int tierId;
        public string reason;
    }
}
