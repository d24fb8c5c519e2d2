using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// A house decor's look and kind for the house views and shops, joined to HouseDecorTemplateExt
    /// for its price.
    /// </summary>
    public partial class HouseDecorTemplate
    {
        public SkyAssetPrefab spritePrefab;
        public SkyAssetSprite decorSprite;
        /// <summary>
        /// The decor plays an animation (cells mark it).
        /// </summary>
        public bool isAnimated;

        /// <summary>
        /// The decor's theme tags (decorTag).
        /// </summary>
        public HouseDecorTags tag => decorTag;

        public LootChest GetCost(HouseManager houseManager) => HouseDecorTemplateExt.GetCost(this, houseManager);

        public void OnPriceUpdated(HouseManager houseManager) => HouseDecorTemplateExt.OnPriceUpdated(this, houseManager);
    }
}
