namespace Miraren.TravellersCafe.Template
{
    public partial class TreasureHuntSettings
    {
        /// <summary>
        /// The first dig ever gives this skin for the accountant (the skin tutorial then points at it).
        /// </summary>
        public LootData.Chest tutorialFirstReward = LootData.Chest.ChestSkin("AccountantFrenchSkinData");
    }
}
