using Miraren.TravellersCafe.Core;

namespace Miraren.TravellersCafe
{
    /// <summary>
    /// The cafe code asks a chest about itself (chest.IsSameType(other)); the rules follow Loot/ChestExt.cs, which is
    /// not built yet (once it is, these forward to it).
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

        /// <summary>
        /// Shards and barn items count by dropType id, the other categories by spec type; anything else gives 0.
        /// </summary>
        public static long GetPlayerOwnCount(this LootData.Chest chest, CoreGame game)
        {
            if (chest == null)
                return 0;

            switch (chest.specType)
            {
                case SpecType.Skin_Shard:
                    return game.CountSkinShards(chest.dropType);
                case SpecType.Fairy_Shard:
                    return game.CountFairyShards(chest.dropType);
                case SpecType.Decor_Shard:
                    return game.CountDecorShards(chest.dropType);
                case SpecType.AnyBarnItem_Shard:
                case SpecType.AnyBarnItem_Unlock:
                    return game.GetBarnItemCount(chest.dropType);
            }

            if (chest.specType.IsResource())
                return game.GetResourceCount(chest.specType);
            if (chest.specType.IsEventToken())
                return game.liveEventManager.GetTokenCount(chest.specType);
            if (chest.specType.IsEventConsumable())
                return game.liveEventManager.GetConsumableCount(chest.specType).RoundToLong();
            if (chest.specType.IsPerk())
                return game.CountPerkValue(chest.specType).RoundToLong();
            return 0;
        }

        /// <summary>
        /// The spec type's sprite (ChestExt also falls back to the bread's or the skin's, which the templates do not hold yet).
        /// </summary>
        public static SkyAssetSprite GetSpriteAsset(this LootData.Chest chest)
        {
            return chest?.specType.GetSpriteAsset();
        }
    }
}
