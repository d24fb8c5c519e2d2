using System.Collections.Generic;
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

    /// <summary>
    /// Where a house's decor stand and when the house came out.
    /// </summary>
    public partial class HouseTemplate
    {
        /// <summary>
        /// For each decor, the placement point of each of its copies, in order.
        /// </summary>
        public Dictionary<string, string[]> decorPlacementIds = new Dictionary<string, string[]>();
        /// <summary>
        /// When the house was released (Unix seconds; 0 when unknown).
        /// </summary>
        public long releaseDate;

        /// <summary>
        /// The placement point of the decor's copy at the index, or null when the house has none for it.
        /// </summary>
        public string GetDecorPlacementId(string houseDecorTemplateId, int index)
        {
            string[] placementIds;
            if (houseDecorTemplateId == null || !decorPlacementIds.TryGetValue(houseDecorTemplateId, out placementIds) || index < 0 || index >= placementIds.Length)
            {
                return null;
            }
            return placementIds[index];
        }
    }
}
