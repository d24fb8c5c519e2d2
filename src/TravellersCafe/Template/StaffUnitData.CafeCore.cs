namespace Miraren.TravellersCafe.Template
{
    public partial class StaffUnitData
    {
        /// <summary>
        /// The staff's full-figure picture: the first of its full sprites.
        /// </summary>
        public SkyAssetSprite fullSprite => fullSprites != null && fullSprites.Length > 0 ? fullSprites[0] : null;
    }
}
