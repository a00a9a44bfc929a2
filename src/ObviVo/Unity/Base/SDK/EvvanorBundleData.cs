/*
 * Plain public fields for a bundle's price in one currency and one granted item.
 */
namespace ObviVo.Unity.Base.SDK
{
    public class EvvanorBundlePriceData
    {
        public int currencyId;
        public int value;
    }

    public class EvvanorBundleItemData
    {
        public int id;
        public string type;
        public int amount;
    }
}
