namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// What a craft or egg at decorSlotId still lacks of its originalCosts, and the gems that buy it.
    /// </summary>
    public class MissingItemResult
    {
        public string decorSlotId;
        public LootData.Chest[] originalCosts;
        public LootData.Chest[] missingItems;
        public LootData.Chest refillCost;
    }
}
