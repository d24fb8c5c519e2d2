namespace Miraren.TravellersCafe.Template
{
    public partial class CafeRecipeData
    {
        /// <summary>
        /// The dish's picture in the menu and the guided tasks.
        /// </summary>
        public SkyAssetPrefab thumbnailPrefab;
    }
}
