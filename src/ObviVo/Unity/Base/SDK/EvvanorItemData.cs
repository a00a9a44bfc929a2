using System.Collections.Generic;

namespace ObviVo.Unity.Base.SDK
{
    /// <summary>
    /// A currency as configured on the backend. PlayerCurrencyData adds the player's balance.
    /// </summary>
    public class EvvanorCurrencyData
    {
        public int id;
        public string name;
        public int initialValue;
        public string type;
        public string imageUrl;
        public string displayName;
        public string displayDescription;
        public int limit;
    }

    /// <summary>
    /// An item as configured on the backend. content starts as an empty list, because
    /// UniquePlayerItemData(Item) adds to it.
    /// </summary>
    public class EvvanorItemData
    {
        public int id;
        public string name;
        public int initialValue;
        public string type;
        public string imageUrl;
        public string displayName;
        public string displayDescription;
        public bool isGacha;
        public bool isUnique;
        public string reportingName;
        public int limit;
        public List<EvvanorGachaContent> content = new List<EvvanorGachaContent>();
        public Dictionary<string, object> properties;
    }

    /// <summary>
    /// One possible prize of a gacha item.
    /// </summary>
    public class EvvanorGachaContent
    {
        public int id;
        public string type;
        public int amount;
        public int weight;
        public int position;
        public string imageUrl;

        public EvvanorGachaContent Clone()
        {
            return new EvvanorGachaContent()
            {
                id = id,
                type = type,
                amount = amount,
                weight = weight,
                position = position,
                imageUrl = imageUrl
            };
        }
    }
}
