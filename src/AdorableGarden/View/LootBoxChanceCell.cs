using Miraren.UI;
using TMPro;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One row of a loot box's odds: a rarity and its chance (LootBoxInfoViewExt), or an outfit the
    /// box can give (LootBoxChanceScrollerExt).
    /// </summary>
    public class LootBoxChanceCell : EnhancedGridCell
    {
        public TMP_Text percentText;
        public TMP_Text boxText;
        public UIOutfitInfoRarity outfitRarityInfo;
        public UIGearInfoRarity gearRarityInfo;
        public UIOutfitInfo outfitInfo;
    }
}
