/*
 * Forwards floor updates, level costs, perks, auto-upgrade, staff rerolls, floor unlocks, and
 * gardener choice and spawning to FloorAISubControllerExt. Most calls use the inherited context,
 * while GenAndCacheNextAutoUpgrade and SpawnGardeners act on the context the caller passes.
 */
using System;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Floor unlocks, level-ups, perks, auto-upgrade and gardeners.
    /// </summary>
    public class FloorAISubController : GardenAISubController
    {
        public override void OnFirstUpdate(GardenLogicContext context) => FloorAISubControllerExt.FirstUpdate(this, context);
        public override void OnUpdateFourFPS(GardenLogicContext context, float deltaTime) => FloorAISubControllerExt.OnUpdateFourFPS(this, context, deltaTime);
        public void ConsumeCostToLvl(string floorId, int lvlDelta) => FloorAISubControllerExt.ConsumeCostToLvl(this, context, floorId, lvlDelta);
        public void PurchasePerkManual(AutoUpgradeOption perkOption) => FloorAISubControllerExt.PurchasePerkManual(this, context, perkOption);
        public void PurchaseAutoUpgrade() => FloorAISubControllerExt.PurchaseAutoUpgrade(this, context);
        /// <summary>
        /// isForced defaults to true, so callers that omit it pass true; only an explicit false
        /// passes anything else.
        /// </summary>
        public void GenAndCacheNextAutoUpgrade(LogicContext context, bool isForced = true) => FloorAISubControllerExt.GenAndCacheNextAutoUpgrade(this, context, isForced);
        /// <summary>
        /// The result comes only through doneCallback, since the method returns nothing.
        /// </summary>
        public void WatchAdToRerollStaffChoice(string floorId, Action<bool> doneCallback) => FloorAISubControllerExt.WatchAdToRerollStaffChoice(this, context, floorId, doneCallback);
        public void ConsumeCostUnlockFloor(string floorId) => FloorAISubControllerExt.ConsumeCostUnlockFloor(this, context, floorId);
        /// <summary>
        /// choiceIndex and costIndex go to the Ext as given, and the resulting string comes back
        /// through doneCallback.
        /// </summary>
        public void ChooseGardener(string floorId, int choiceIndex, int costIndex, Action<string> doneCallback) => FloorAISubControllerExt.ChooseGardener(this, context, floorId, choiceIndex, costIndex, doneCallback);
        public void SpawnGardeners(GardenLogicContext context, string floorId) => FloorAISubControllerExt.SpawnGardeners(this, context, floorId);
    }
}
