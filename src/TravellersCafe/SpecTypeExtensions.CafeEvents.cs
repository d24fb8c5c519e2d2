namespace Miraren.TravellersCafe
{
    public static partial class SpecTypeExtensions
    {
        /// <summary>
        /// Items the player keeps in the inventory (counted, like resources, by the resource store).
        /// </summary>
        public static bool IsInventory(this SpecType specType)
        {
            switch (specType)
            {
                case SpecType.ITEM:
                case SpecType.CRAFT_ITEM:
                case SpecType.GROW_ITEM:
                    return true;
                default:
                    return false;
            }
        }
    }
}
