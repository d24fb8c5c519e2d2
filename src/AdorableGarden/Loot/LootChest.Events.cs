using Miraren.Numeric;

namespace Miraren.AdorableGarden.Loot
{
    /// <summary>
    /// The live events' chests: skins (festival and pet bears) and the race's guaranteed outfit keys.
    /// </summary>
    public partial class LootChest
    {
        /// <summary>
        /// One skin; eventType names the event the skin belongs to, when it has one.
        /// </summary>
        public static LootChest ChestSkin(string skinTemplateId, string eventType = null) => new LootChest(SpecType.Skin, IdleNum.one, skinTemplateId) { prop1 = eventType };

        /// <summary>
        /// Keys that count toward the race's guaranteed outfit box.
        /// </summary>
        public static LootChest ChestOutfitLootKeyGuaranteed(int count) => new LootChest(SpecType.Key_GuaranteedOutfitLootbox, count);
    }
}
