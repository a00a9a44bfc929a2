using System.Collections.Generic;
using ObviVo.Unity.Helpers.IAPPackages;

namespace ObviVo.Unity.Base.SDK
{
    /// <summary>
    /// One entry of the packages array. The items are read straight into PackageItem, whose
    /// constructor takes id, type and value.
    /// </summary>
    public class PackageData
    {
        public int id;
        public string packageId;
        public string discountLabel;
        public string imageUrl;
        public string displayName;
        public string displayDescription;
        public List<PackageItem> items;
        public Dictionary<string, object> properties;
    }
}
