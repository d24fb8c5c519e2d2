namespace Miraren.TravellersCafe.Template
{
    public partial class TreasureHuntSettings
    {
        /// <summary>
        /// The look of a dig spot on a map, and what the tutorial's first dig always finds: the shards that make the
        /// accountant's legendary skin, which the skin's tutorial then makes.
        /// </summary>
        public SkyAssetPrefab digSpotPrefab = new SkyAssetPrefab(AssetLoadType.AssetBundle, "treasurehunt/prefabs", "TreasureHuntDigSpot");
        public LootData.Chest tutorialFirstReward = LootData.Chest.ChestSkinShard("AccountantFrenchSkinData", 80);
    }

    public partial class TreasureHuntMapData
    {
        /// <summary>
        /// The map's background.
        /// </summary>
        public SkyAssetPrefab prefab;
    }
}
