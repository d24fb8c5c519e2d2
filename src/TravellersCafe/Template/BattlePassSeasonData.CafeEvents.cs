namespace Miraren.TravellersCafe.Template
{
    public partial class BattlePassSeasonData
    {
        /// <summary>
        /// The resource the purchase dialog shows first among what the pass gives.
        /// </summary>
        public LootData.Chest featuredResource = new LootData.Chest(SpecType.GEMS, 100);
        /// <summary>
        /// What the elite pass gives on top of the premium one (rewards, and perks shown on their own panel).
        /// </summary>
        public LootData.Chest[] elitePassBonus = new LootData.Chest[0];
    }
}
