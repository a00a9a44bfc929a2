/*
 * Converts backend item configuration into game-side objects: Item's constructor copies an
 * EvvanorItemData field by field and builds one GachaContent per prize, in the source's order.
 * Scalar values are exposed through getters only, so game code cannot reassign them after
 * construction.
 */
using System.Collections.Generic;
using ObviVo.Unity.Base.SDK;

namespace ObviVo.Unity.Helpers.GameData
{
    /// <summary>
    /// Game-side copy of an item's configuration. Content is a new list; Properties is the
    /// source's own dictionary.
    /// </summary>
    public class Item
    {
        private int id;
        private string name;
        private string type;
        private string imageUrl;
        private string displayName;
        private string displayDescription;
        private bool isGacha;
        /// <summary>
        /// Starts empty so that an item whose source content is null still returns an empty list
        /// from Content, never null.
        /// </summary>
        private List<GachaContent> content = new List<GachaContent>();
        private Dictionary<string, object> properties;
        private int limit;
        private bool isUnique;

        public int Id => id;
        public string Name => name;
        public string Type => type;
        public string ImageUrl => imageUrl;
        public string DisplayName => displayName;
        public string DisplayDescription => displayDescription;
        public bool IsGacha => isGacha;
        public List<GachaContent> Content => content;
        public Dictionary<string, object> Properties => properties;
        public int Limit => limit;
        public bool IsUnique => isUnique;

        /// <summary>
        /// itemData must not be null. The initialValue and reportingName of EvvanorItemData are not
        /// carried over into Item.
        /// </summary>
        public Item(EvvanorItemData itemData)
        {
            id = itemData.id;
            name = itemData.name;
            type = itemData.type;
            imageUrl = itemData.imageUrl;
            displayName = itemData.displayName;
            displayDescription = itemData.displayDescription;
            isGacha = itemData.isGacha;
            // A null source list is skipped; a null entry inside the list would fail in
            // GachaContent's constructor.
            if (itemData.content != null)
            {
                foreach (EvvanorGachaContent gachaContent in itemData.content)
                {
                    content.Add(new GachaContent(gachaContent));
                }
            }
            properties = itemData.properties;
            limit = itemData.limit;
            isUnique = itemData.isUnique;
        }
    }

    /// <summary>
    /// A detached copy of one prize: every field is an int or a string, so later edits to the
    /// EvvanorGachaContent do not reach it.
    /// </summary>
    public class GachaContent
    {
        private int id;
        private string type;
        private int amount;
        private int weight;
        private int position;
        private string imageUrl;

        public int Id => id;
        public string Type => type;
        public int Amount => amount;
        public int Weight => weight;
        public int Position => position;
        public string ImageUrl => imageUrl;

        /// <summary>
        /// gachaContent must not be null. Values are taken as given, so a zero or negative weight
        /// is kept unchanged.
        /// </summary>
        public GachaContent(EvvanorGachaContent gachaContent)
        {
            id = gachaContent.id;
            type = gachaContent.type;
            amount = gachaContent.amount;
            weight = gachaContent.weight;
            position = gachaContent.position;
            imageUrl = gachaContent.imageUrl;
        }
    }
}
