using System;
using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Sells yard decor slot unlocks and upgrades and hands out each tier's reward pick.
    /// </summary>
    public class DecorSlotAISubController : YardAISubController
    {
        /// <summary>
        /// The tutorial stone house's picks, made once from each tier's choices (GetSecondaryChoices).
        /// </summary>
        public Dictionary<LootChoice[], LootChoice[]> tutorialChoices = new Dictionary<LootChoice[], LootChoice[]>();
        public override void FirstUpdate() => this.FirstUpdate(context);
        public LootChoice[] GetOrGenNextDecorUnlocks() => this.GetOrGenNextDecorUnlocks(context);
        public string PurchaseDecor(LootChoice primaryChoice) => this.PurchaseDecor(context, primaryChoice);
        public string PurchaseDecorCheck(LootChoice primaryChoice) => this.PurchaseDecorCheck(context, primaryChoice);
        /// <summary>
        /// The upgrade button's purchase: the slot unlock or upgrade of the choice (PurchaseDecor).
        /// </summary>
        public string PurchaseDecorUnlock(LootChoice primaryChoice) => this.PurchaseDecor(context, primaryChoice);
        public LootChoice[] GetSecondaryChoices(string decorSlotId) => this.GetSecondaryChoices(context, decorSlotId);
        public void ChooseDecor(string decorSlotId, LootChoice secondaryChoice, int costIndex, Action<string, LootChest[]> doneCallback) => this.ChooseDecor(context, decorSlotId, secondaryChoice, costIndex, doneCallback);
    }
}
