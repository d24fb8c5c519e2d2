namespace Miraren.AdorableGarden.Loot
{
    public partial class LootChoice
    {
        /// <summary>
        /// The cost of a choice offered at one price: its first cost option.
        /// </summary>
        public LootChest GetCost()
        {
            return GetCost(0);
        }
    }
}
