namespace Miraren.AdorableGarden.Loot
{
    /// <summary>
    /// The loot chest's join to LootChestExt (names, descriptions, icons, product ids), and the
    /// chests of the store, loot box and battle pass.
    /// </summary>
    public partial class LootChest
    {
        public static LootChest ChestOutfitShard(string outfitTemplateId, int count) => new LootChest(SpecType.OUTFIT_SHARD, count, outfitTemplateId);
        public static LootChest ChestBattlePassPts(int count) => new LootChest(SpecType.BattlePassPt, count);
        public static LootChest ChestHouseDecor(string houseDecorTemplateId, int count = 1) => new LootChest(SpecType.HouseDecor, count, houseDecorTemplateId);
        public static LootChest ChestLootBoxKey(SpecType keyType, int count) => new LootChest(keyType, count);
        /// <summary>
        /// A gear piece the player owns: gid in dropLvl, its template in dropType.
        /// </summary>
        public static LootChest ChestGearInstance(long gid, string gearTemplateId) => new LootChest(SpecType.Gear, Numeric.IdleNum.one, gearTemplateId) { dropLvl = gid };
        /// <summary>
        /// Gold tokens: a meta resource that the player turns into gold, in three sizes.
        /// </summary>
        public static LootChest ChestGoldTokenSmall(int count = 1) => new LootChest(SpecType.GoldTokenSmall, count);
        public static LootChest ChestGoldTokenMid(int count = 1) => new LootChest(SpecType.GoldTokenMid, count);
        public static LootChest ChestGoldTokenLarge(int count = 1) => new LootChest(SpecType.GoldTokenLarge, count);
        /// <summary>
        /// The battle pass itself: dropLvl 2 for the elite pass, 1 for the premium pass.
        /// </summary>
        public static LootChest ChestBattlePass(bool isElite) => new LootChest(SpecType.BATTLEPASS_PACK, Numeric.IdleNum.one) { dropLvl = isElite ? 2 : 1 };
        /// <summary>
        /// A permanent shared perk at the given level (dropLvl), its template in dropType.
        /// </summary>
        public static LootChest ChestPerkSharedPerma(string perkTemplateId, int lvl) => new LootChest(SpecType.Perk, lvl, perkTemplateId) { dropLvl = lvl };
        public static LootChest ChestGearBlueprintInstance(long gid, string gearTemplateId) => new LootChest(SpecType.BluePrint, Numeric.IdleNum.one, gearTemplateId) { dropLvl = gid };

        public string GetLootName() => LootChestExt.GetLootName(this);
        public string GetLootDescription() => LootChestExt.GetLootDescription(this);
        public bool IsSameType(LootChest other) => LootChestExt.IsSameType(this, other);
        public StringParamLoc GetRequirementString() => LootChestExt.GetRequirementString(this);
        public SkyAssetPrefab GetLootIconPrefab(ChestIconType iconType) => LootChestExt.GetLootIconPrefab(this, iconType);
        public SkyAssetSprite GetSpriteAsset(ChestIconType iconType = ChestIconType.DEFAULT) => LootChestExt.GetSpriteAsset(this, iconType);
        public string GetIAPProductId() => LootChestExt.GetIAPProductId(this);
    }
}
