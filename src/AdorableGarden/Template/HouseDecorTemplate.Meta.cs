using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// Which part of a room the decor dresses (wall, floor ...) and its thumbnail picture.
    /// </summary>
    public partial class HouseDecorTemplate
    {
        public HouseDecorSubType decorSubType = HouseDecorSubType.Unknown;
        public SkyAssetSprite thumbnailSprite;
    }
}
