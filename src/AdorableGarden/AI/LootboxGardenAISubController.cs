/*
 * Forwards loot box opening to LootboxGardenAISubControllerExt with the controller and its
 * context. One call spends the given keys; the other opens a box by template id.
 */
using Miraren.AdorableGarden.Loot;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Opens loot boxes with keys (LootboxGardenAISubControllerExt).
    /// </summary>
    public class LootboxGardenAISubController : GardenAISubController
    {
        /// <summary>
        /// Returns the extension's list of LootChest; keys is passed as the same list, not a copy.
        /// </summary>
        public List<LootChest> ConsumeCostToOpenLootbox(List<LootChest> keys) => LootboxGardenAISubControllerExt.ConsumeCostToOpenLootbox(this, context, keys);

        public LootChest[] OpenLootboxOnly(string lootboxTemplateId) => LootboxGardenAISubControllerExt.OpenLootboxOnly(this, context, lootboxTemplateId);
    }
}
