/*
 * Grants a sequence of loot chests and reports what each one produced. Box-key chests are opened
 * one box at a time through the lootbox AI sub-controller, while every other chest is granted
 * directly through the game with the given analytics source and secondary context.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Analytics;
using Miraren.Numeric;

namespace Miraren.Util
{
    public static partial class LootUtil
    {
        public static System.Collections.Generic.List<LootResult> GrantLootAndBoxes(GardenLogicContext gContext, System.Collections.Generic.IEnumerable<LootChest> chests, Miraren.Analytics.AnalyticsSource src = Miraren.Analytics.AnalyticsSource.None, string secondaryContext = null)
        {
            System.Collections.Generic.List<LootResult> results = new System.Collections.Generic.List<LootResult>();
            // A null sequence yields an empty list rather than null, so callers can iterate the
            // result directly.
            if (chests == null)
            {
                return results;
            }
            System.Collections.Generic.List<LootChest> resultChests = new System.Collections.Generic.List<LootChest>();
            foreach (var chest in chests)
            {
                if (chest.specType == SpecType.BoxKey)
                {
                    var lootboxAi = gContext.Ai.GetAISubController<LootboxGardenAISubController>();
                    // Opens one box per unit of dropCount and compares against its double value,
                    // so a count of 2.5 opens three boxes (i = 0, 1, 2).
                    for (int i = 0; i < (double)chest.dropCount; i++)
                    {
                        var subResults = lootboxAi.OpenLootboxOnly(chest.dropType);
                        resultChests.AddRange(subResults);
                        var subChest = new LootChest(chest);
                        subChest.dropCount = IdleNum.one;
                        results.Add(new LootResult(subChest, subResults));
                    }
                }
                else
                {
                    gContext.Game.GrantLoot(chest, src, secondaryContext);
                    resultChests.Add(chest);
                    results.Add(new LootResult(chest, null));
                }
            }

            return results;
        }
    }
}
