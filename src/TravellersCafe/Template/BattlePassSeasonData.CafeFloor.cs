namespace Miraren.TravellersCafe.Template
{
    public partial class BattlePassSeasonData
    {
        /// <summary>
        /// The pass's store prices: the store product ids are in prop1..prop3.
        /// </summary>
        public LootData.Chest priceLow;
        public LootData.Chest priceHigh;
    }
}
