/*
 * Defines which spec types resource info widgets accept: plain, festival and merge resources plus
 * merge currencies. Every other type returns false.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    public static class UIResourceInfoExt
    {
        public static bool IsSupportedType(this SpecType specType)
        {
            return specType.IsResource()
                || specType.IsFestivalResource()
                || specType.IsMergeResource()
                || specType.IsMergeCurrency();
        }
    }
}
