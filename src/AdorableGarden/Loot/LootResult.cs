namespace Miraren.AdorableGarden.Loot
{
    /// <summary>
    /// One granted chest and, for a box or key, the chests its opening gave (null for a direct grant).
    /// </summary>
    public class LootResult
    {
        public LootChest original;
        public LootChest[] expandedLoots;

        public LootResult(LootChest original, LootChest[] expandedLoots = null)
        {
            this.original = original;
            this.expandedLoots = expandedLoots;
        }
    }
}
