namespace Miraren.AdorableGarden.Loot
{
    public partial class LootChest
    {
        /// <summary>
        /// Unlocks the yard decor slot (its first tier).
        /// </summary>
        public static LootChest ChestUnlockDecorSlot(string decorSlotId) => new LootChest(SpecType.DecorSlotUnlock, Numeric.IdleNum.one, decorSlotId);

        /// <summary>
        /// Upgrades the yard decor slot to the tier.
        /// </summary>
        public static LootChest ChestUpgradeDecorSlot(string decorSlotId, int tier) => new LootChest(SpecType.DecorSlotUpgrade, Numeric.IdleNum.one, decorSlotId) { dropLvl = tier };
    }
}
