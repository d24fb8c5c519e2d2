/*
 * Sorts decor template ids in place with a comparison that looks each id up in HouseDecorTemplate,
 * puts ids with no template after those with one, and otherwise orders by decorSubType, then
 * ordinal template id, with an optional cost check first.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The order decor lists show in: by kind (decorSubType), then by template id. A store list
    /// (isByCost) puts the cheaper decor of a currency first. Unknown ids go last.
    /// </summary>
    public static class HouseDecorSort
    {
        public static void SortDecorIds(HouseGame game, List<string> decorIds, bool isByCost)
        {
            decorIds.Sort((id1, id2) => Compare(game, id1, id2, isByCost));
        }

        static int Compare(HouseGame game, string id1, string id2, bool isByCost)
        {
            var template1 = id1 != null ? HouseDecorTemplate.GetById(id1) : null;
            var template2 = id2 != null ? HouseDecorTemplate.GetById(id2) : null;
            if (template1 == null || template2 == null)
            {
                // false sorts before true, so a missing template compares greater; e.g. id1
                // unknown and id2 known gives 1, placing id1 later; two missing give 0.
                return (template1 == null).CompareTo(template2 == null);
            }
            if (isByCost)
            {
                var cost1 = HouseDecorTemplateExt.GetCost(template1, game.houseManager);
                var cost2 = HouseDecorTemplateExt.GetCost(template2, game.houseManager);
                // Cost decides only when both costs exist, use the same currency and differ; e.g.
                // 5 against 10 of one currency returns -1.
                if (cost1 != null && cost2 != null && cost1.specType == cost2.specType && cost1.dropCount != cost2.dropCount)
                {
                    return cost1.dropCount.CompareTo(cost2.dropCount);
                }
            }
            if (template1.decorSubType != template2.decorSubType)
            {
                return template1.decorSubType.CompareTo(template2.decorSubType);
            }
            return string.CompareOrdinal(template1.templateId, template2.templateId);
        }
    }
}
