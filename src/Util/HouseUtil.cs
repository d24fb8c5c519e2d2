using Miraren.AdorableGarden.Model;

namespace Miraren.Util
{
    /// <summary>
    /// House helpers that need no view.
    /// </summary>
    public static class HouseUtil
    {
        /// <summary>
        /// The decor type as its number, e.g. "3" for Floor. Names that mean the same type (Floor and
        /// Flooring) share it, which the enum's own name does not promise.
        /// </summary>
        public static string ToShortString(HouseDecorType decorType)
        {
            return ((int)decorType).ToString();
        }
    }
}
