/*
 * Gives CoreGame its cost, loot and crop operations by forwarding each call, with this scene as
 * the first argument, to the static CoreGameExt, which holds the logic. ConsumeCost and GrantLoot
 * are virtual so a derived game can route them elsewhere. GardenGame overrides both, and
 * IsHaveEnough, to use GardenGameExt instead. The forwarders add no checks of their own.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.Analytics;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// CoreGame's members that run CoreGameExt on it.
    /// </summary>
    public partial class CoreGame
    {
        public override bool IsHaveEnough(LootChest chest) => CoreGameExt.IsHaveEnough(this, chest);
        public virtual void ConsumeCost(LootChest chest, AnalyticsSource src = AnalyticsSource.NONE, string secondaryContext = null) => CoreGameExt.ConsumeCost(this, chest, src, secondaryContext);
        public virtual void GrantLoot(LootChest chest, AnalyticsSource src = AnalyticsSource.NONE, string secondaryContext = null) => CoreGameExt.GrantLoot(this, chest, src, secondaryContext);
        public bool IsCropUnlocked(string cropTemplateId) => CoreGameExt.IsCropUnlocked(this, cropTemplateId);
        public LootChest GetCropUnlockCost(string cropTemplateId) => CoreGameExt.GetCropUnlockCost(this, cropTemplateId);
        public LootChest GetCropLvlUpCost(string cropTemplateId) => CoreGameExt.GetCropLvlUpCost(this, cropTemplateId);
        public void UnlockCrop(string cropTemplateId, PlacementSettings placementSettings) => CoreGameExt.UnlockCrop(this, cropTemplateId, placementSettings);
        public void CropLevelUp(string cropTemplateId) => CoreGameExt.CropLevelUp(this, cropTemplateId);
        /// <summary>
        /// newStatus is the DecorStatus the table set is moved to.
        /// </summary>
        public void UnlockTableSet(int tableSetIndex, DecorStatus newStatus) => CoreGameExt.UnlockTableSet(this, tableSetIndex, newStatus);
    }
}
