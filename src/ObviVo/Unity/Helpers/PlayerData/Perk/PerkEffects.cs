namespace ObviVo.Unity.Helpers.PlayerData.Perk
{
    // The three perk effects of a PerkItem. No field of them is read yet; Clone copies whatever
    // the backend sent that they hold.

    public class PerkPriceReduction
    {
        public PerkPriceReduction Clone()
        {
            return (PerkPriceReduction)MemberwiseClone();
        }
    }

    public class PerkAddition
    {
        public PerkAddition Clone()
        {
            return (PerkAddition)MemberwiseClone();
        }
    }

    public class PerkGachaWeight
    {
        public PerkGachaWeight Clone()
        {
            return (PerkGachaWeight)MemberwiseClone();
        }
    }
}
