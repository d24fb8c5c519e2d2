/*
 * Registers bread templates in a static dictionary by template id. Callers look one up by id or
 * get all breads ordered by hearts.
 */
using System.Collections.Generic;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// A bread's template: the hearts (staff xp) it is worth and its look.
    /// </summary>
    public partial class BreadData
    {
        static Dictionary<string, BreadData> templateIdToBread = new Dictionary<string, BreadData>();

        public string templateId;
        public int numHearts;
        public SkyAssetPrefab breadPrefab;

        public BreadData(string templateId, int numHearts)
        {
            this.templateId = templateId;
            this.numHearts = numHearts;
        }

        public static void Add(BreadData bread)
        {
            // Uses indexer assignment, so adding a second bread with the same id replaces the
            // first instead of throwing.
            templateIdToBread[bread.templateId] = bread;
        }

        public static BreadData GetBreadById(string templateId)
        {
            // A dictionary lookup throws on a null key, so this check makes a null id find nothing
            // instead.
            if (templateId == null)
            {
                return null;
            }
            templateIdToBread.TryGetValue(templateId, out BreadData bread);
            return bread;
        }

        /// <summary>
        /// Every bread, fewest hearts first.
        /// </summary>
        public static List<BreadData> GetAllBreadSortedByHearts()
        {
            // Sorts a copy, which leaves the registry untouched. List.Sort is unstable, so breads
            // with equal hearts have no fixed order.
            var breads = new List<BreadData>(templateIdToBread.Values);
            breads.Sort((a, b) => a.numHearts.CompareTo(b.numHearts));
            return breads;
        }
    }
}
