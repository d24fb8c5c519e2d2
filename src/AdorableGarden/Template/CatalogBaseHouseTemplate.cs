using System.Linq;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// The catalog house: a house template whose decor is sorted into groups, which the decor shop
    /// and the decor series draw their offers from.
    /// </summary>
    public class CatalogBaseHouseTemplate : HouseTemplate
    {
        public CatalogGroup[] groups = new CatalogGroup[0];

        /// <summary>
        /// The first group that holds the decor, or null.
        /// </summary>
        public CatalogGroup GetGroupByDecorId(string decorId)
        {
            return groups.FirstOrDefault(group => group != null && group.Contains(decorId));
        }

        /// <summary>
        /// Every group of the kind, in catalog order.
        /// </summary>
        public CatalogGroup[] GetSets(CatalogGroupType type)
        {
            return groups.Where(group => group != null && group.type == type).ToArray();
        }

        /// <summary>
        /// True for decor of a festival group marked old.
        /// </summary>
        public bool IsOldFestivalItem(string decorId)
        {
            CatalogGroup group = GetGroupByDecorId(decorId);
            return group != null && group.isOldFestival
                && (group.type == CatalogGroupType.Festival || group.type == CatalogGroupType.FestivalSet || group.type == CatalogGroupType.FestivalFeatured);
        }
    }
}
