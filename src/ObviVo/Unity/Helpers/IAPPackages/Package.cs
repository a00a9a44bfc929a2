/*
 * Holds one in-app purchase package's values behind getters. The constructor takes one argument
 * per field, in the same order as the fields of PackageData.
 */
using System.Collections.Generic;

namespace ObviVo.Unity.Helpers.IAPPackages
{
    /// <summary>
    /// Values are set only in the constructor and exposed read-only. Items and Properties are the
    /// list and dictionary given, not copies.
    /// </summary>
    public class Package
    {
        private int id;
        /// <summary>
        /// packageId is a string separate from the int id; the two are stored independently and
        /// nothing here links them.
        /// </summary>
        private string packageId;
        private string discountLabel;
        private string imageUrl;
        private string displayName;
        private string displayDescription;
        private List<PackageItem> items;
        private Dictionary<string, object> properties;

        public int Id => id;
        public string PackageId => packageId;
        public string DiscountLabel => discountLabel;
        public string ImageUrl => imageUrl;
        public string DisplayName => displayName;
        public string DisplayDescription => displayDescription;
        public List<PackageItem> Items => items;
        public Dictionary<string, object> Properties => properties;

        /// <summary>
        /// No argument is checked: null strings, a null items list or null properties are stored
        /// and returned as null, and id is kept as given, even zero.
        /// </summary>
        public Package(int id, string packageId, string discountLabel, string imageUrl, string displayName, string displayDescription, List<PackageItem> items, Dictionary<string, object> properties)
        {
            this.id = id;
            this.packageId = packageId;
            this.discountLabel = discountLabel;
            this.imageUrl = imageUrl;
            this.displayName = displayName;
            this.displayDescription = displayDescription;
            this.items = items;
            this.properties = properties;
        }
    }
}
