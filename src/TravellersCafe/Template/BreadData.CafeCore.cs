namespace Miraren.TravellersCafe.Template
{
    public partial class BreadData
    {
        /// <summary>
        /// The bread's icon in lists and loot.
        /// </summary>
        public SkyAssetSprite breadSprite;
    }
}
