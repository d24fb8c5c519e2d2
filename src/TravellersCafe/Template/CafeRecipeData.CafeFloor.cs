namespace Miraren.TravellersCafe.Template
{
    public partial class CafeRecipeData
    {
        /// <summary>
        /// The dish as served on a table, and its picture in menus.
        /// </summary>
        public SkyAssetPrefab recipePrefab;
        public SkyAssetPrefab thumbnailPrefab;
    }
}
