using System.Collections.Generic;
using System.Linq;

namespace Miraren.AdorableGarden.Template
{
    public partial class MBItemTemplate
    {
        /// <summary>
        /// A prefab shown instead of the icon sprite, when the item has one.
        /// </summary>
        public SkyAssetPrefab overridePrefab;

        /// <summary>
        /// Every registered merge item, generators included.
        /// </summary>
        internal static IEnumerable<MBItemTemplate> AllItems { get { return All; } }
    }

    public partial class MBItemSeriesTemplate
    {
        /// <summary>
        /// The generators that spawn an item of the series (as their filler or as another item),
        /// or null if none does.
        /// </summary>
        public static List<string> GetSources(string mbSeriesId)
        {
            List<string> sources = MBItemTemplate.AllItems
                .OfType<MBGenItemTemplate>()
                .Where(gen => IsInSeries(gen.spawnFillerItemId, mbSeriesId)
                    || (gen.otherItemChances != null && gen.otherItemChances.Any(chance => IsInSeries(chance.itemTemplateId, mbSeriesId))))
                .Select(gen => gen.templateId)
                .ToList();
            return sources.Count > 0 ? sources : null;
        }

        static bool IsInSeries(string mbItemId, string mbSeriesId)
        {
            MBItemTemplate item = MBItemTemplate.GetById(mbItemId);
            return item != null && item.mbSeriesId == mbSeriesId;
        }
    }
}
