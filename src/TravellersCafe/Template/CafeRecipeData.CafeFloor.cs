namespace Miraren.TravellersCafe.Template
{
    public partial class CafeRecipeData
    {
        /// <summary>
        /// The dish as served on a table (its picture is thumbnailPrefab).
        /// </summary>
        public SkyAssetPrefab recipePrefab;
    }
}
