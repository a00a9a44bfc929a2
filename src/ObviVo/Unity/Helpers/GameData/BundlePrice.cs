namespace ObviVo.Unity.Helpers.GameData
{
    /// <summary>
    /// What a bundle costs in one currency.
    /// </summary>
    public class BundlePrice
    {
        private int currencyId;
        private int value;

        public int CurrencyId => currencyId;
        public int Value => value;

        public BundlePrice(int currencyId, int value)
        {
            this.currencyId = currencyId;
            this.value = value;
        }
    }

    /// <summary>
    /// One item a bundle grants, and how many.
    /// </summary>
    public class BundleItem
    {
        private int id;
        private string type;
        private int amount;

        public int Id => id;
        public string Type => type;
        public int Amount => amount;

        public BundleItem(int id, string type, int amount)
        {
            this.id = id;
            this.type = type;
            this.amount = amount;
        }
    }
}
