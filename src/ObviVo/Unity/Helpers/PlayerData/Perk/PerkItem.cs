/*
 * Holds a named perk with three lists of entries: price reductions, additions and gacha weights.
 * Clone builds a separate instance with new lists filled from each entry's own Clone, so adding to
 * or removing from the copy's lists leaves the source untouched.
 */
using System.Collections.Generic;

namespace ObviVo.Unity.Helpers.PlayerData.Perk
{
    public class PerkItem
    {
        public string name;
        /// <summary>
        /// The lists start empty rather than null, so a fresh instance can be iterated or cloned
        /// without checks.
        /// </summary>
        public List<PerkPriceReduction> priceReductions = new List<PerkPriceReduction>();
        public List<PerkAddition> additions = new List<PerkAddition>();
        public List<PerkGachaWeight> gachaWeights = new List<PerkGachaWeight>();

        public PerkItem() { }
        public PerkItem(string name) => this.name = name;

        /// <summary>
        /// Throws NullReferenceException if any of the three lists has been set to null, because
        /// each one is walked with foreach.
        /// </summary>
        public PerkItem Clone()
        {
            PerkItem newPerkItem = new PerkItem();
            newPerkItem.name = name;

            var newPriceReductions = new List<PerkPriceReduction>();
            foreach (var priceReduction in priceReductions)
            {
                newPriceReductions.Add(priceReduction.Clone());
            }

            newPerkItem.priceReductions = newPriceReductions;


            var newAdditions = new List<PerkAddition>();
            foreach (var addition in additions)
            {
                newAdditions.Add(addition.Clone());
            }

            newPerkItem.additions = newAdditions;

            var newGachaWeights = new List<PerkGachaWeight>();
            foreach (var gachaWeight in gachaWeights)
            {
                newGachaWeights.Add(gachaWeight.Clone());
            }

            newPerkItem.gachaWeights = newGachaWeights;

            return newPerkItem;
        }
    }
}
