namespace Miraren.TravellersCafe.Template
{
    public partial class TreasureHuntSettings
    {
        /// <summary>
        /// The look of a dig spot on a map, and what the tutorial's first dig always finds.
        /// </summary>
        public SkyAssetPrefab digSpotPrefab = new SkyAssetPrefab(AssetLoadType.AssetBundle, "treasurehunt/prefabs", "TreasureHuntDigSpot");
        public LootData.Chest tutorialFirstReward = LootData.Chest.ChestSkin("AccountantFrenchSkinData");
    }

    public partial class TreasureHuntMapData
    {
        /// <summary>
        /// The map's background.
        /// </summary>
        public SkyAssetPrefab prefab;
    }
}
