namespace Miraren.TravellersCafe
{
    /// <summary>
    /// The cafe code asks a chest about itself (chest.IsSameType(other)); what the player owns of it and its sprite
    /// come from Loot/ChestExt.cs.
    /// </summary>
    public static class ChestExtensions
    {
        /// <summary>
        /// Same spec type and same item (dropType); the counts may differ.
        /// </summary>
        public static bool IsSameType(this LootData.Chest chest, LootData.Chest other)
        {
            return chest != null && other != null && chest.specType == other.specType && chest.dropType == other.dropType;
        }
    }
}
