namespace Miraren.TravellersCafe.Template
{
    public partial class GrowItemData
    {
        /// <summary>
        /// How the item looks in its pot at each growth tier: planted, growing, ready.
        /// </summary>
        public SkyAssetPrefab sprite0Prefab;
        public SkyAssetPrefab sprite1Prefab;
        public SkyAssetPrefab sprite2Prefab;
    }
}
