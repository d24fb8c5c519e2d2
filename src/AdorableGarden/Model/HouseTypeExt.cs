/*
 * Extension methods that answer yes/no questions about a HouseCategory, each decided by a fixed
 * set of categories or, in one case, by the enum's numeric order.
 */
namespace Miraren.AdorableGarden.Model
{
    public static class HouseTypeExt
    {
        /// <summary>
        /// Only Home, PetShop and HairDresser return false; every other value, including any value
        /// not listed, returns true.
        /// </summary>
        public static bool IsHouseViewOnPersistentUI(this HouseCategory houseCategory)
        {
            switch (houseCategory)
            {
                case HouseCategory.Home:
                case HouseCategory.PetShop:
                case HouseCategory.HairDresser:
                    return false;

                default:
                    return true;
            }
        }

        /// <summary>
        /// Only Home and Decor return true, the same set IsSupportUnitMove uses.
        /// </summary>
        public static bool IsSupportDecorMove(this HouseCategory houseCategory)
        {
            switch (houseCategory)
            {
                case HouseCategory.Home:
                case HouseCategory.Decor:
                    return true;

                default:
                    return false;
            }
        }

        public static bool IsSupportUnitMove(this HouseCategory houseCategory)
        {
            switch (houseCategory)
            {
                case HouseCategory.Home:
                case HouseCategory.Decor:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Compares underlying enum values: true for the zero value and for Home or anything
        /// numbered above it, false for nonzero values below Home.
        /// </summary>
        public static bool IsCanPurchaseDecorOnly(this HouseCategory houseCategory)
        {
            return houseCategory == default(HouseCategory) || houseCategory >= HouseCategory.Home;
        }
    }
}
