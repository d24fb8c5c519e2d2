using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.Template
{
    public partial class DecorSlotTemplate
    {
        /// <summary>
        /// The reward picks of the given tier, or null when the slot has no such tier.
        /// </summary>
        public LootChoice[] GetDecorChoices(int tier)
        {
            if (tier < 0 || tier >= tiers.Count)
            {
                return null;
            }
            return tiers[tier];
        }
    }
}
