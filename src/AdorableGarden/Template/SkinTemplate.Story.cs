namespace Miraren.AdorableGarden.Template
{
    public partial class SkinTemplate
    {
        /// <summary>
        /// The small picture of the skin its info icon shows.
        /// </summary>
        public SkyAssetSprite thumbnailSprite;
    }
}
