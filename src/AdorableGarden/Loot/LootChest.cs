/*
 * A LootChest describes a reward, a cost or a requirement as one flat record whose meaning depends
 * on specType. The same type feeds GrantLoot, ConsumeCost and IsHaveEnough in the game classes.
 * The static factories fix which fields each kind uses. Plain currencies set only an amount, and
 * id-based kinds put a template id in dropType. Slot and table kinds put an index in dropLvl with
 * an amount of one. Requirement kinds leave dropCount unset and put their threshold in dropLvl.
 */
using Miraren.Numeric;

namespace Miraren.AdorableGarden.Loot
{
    /// <summary>
    /// One loot entry, cost or requirement: a kind (specType), an optional id (dropType), an
    /// amount (dropCount), a level or index (dropLvl) and two free properties.
    /// </summary>
    public partial class LootChest
    {
        public SpecType specType;
        public string dropType;
        /// <summary>
        /// The parameterless constructor does not set this, so requirement entries built with it
        /// keep the type's default.
        /// </summary>
        public IdleNum dropCount;
        /// <summary>
        /// Holds a level, slot index, table-set index or count threshold, depending on specType. It
        /// is a long, though every factory passes an int.
        /// </summary>
        public long dropLvl;
        public string prop1;
        public string prop2;

        public LootChest()
        {
        }

        /// <summary>
        /// dropType defaults to null for kinds that need no id, and dropLvl, prop1 and prop2 stay
        /// at their defaults.
        /// </summary>
        public LootChest(SpecType specType, IdleNum dropCount, string dropType = null)
        {
            this.specType = specType;
            this.dropCount = dropCount;
            this.dropType = dropType;
        }

        /// <summary>
        /// Copies all six fields one by one; a null other throws on the first read.
        /// </summary>
        public LootChest(LootChest other)
        {
            specType = other.specType;
            dropType = other.dropType;
            dropCount = other.dropCount;
            dropLvl = other.dropLvl;
            prop1 = other.prop1;
            prop2 = other.prop2;
        }

        public static LootChest ChestGold(IdleNum count) => new LootChest(SpecType.Coin, count);
        public static LootChest ChestHoney(IdleNum count) => new LootChest(SpecType.Honey, count);
        public static LootChest ChestGems(IdleNum count) => new LootChest(SpecType.Gem, count);
        public static LootChest ChestHeart(IdleNum count) => new LootChest(SpecType.Heart, count);
        /// <summary>
        /// Opens a crop's slot: dropType is the crop, dropLvl the slot index.
        /// </summary>
        public static LootChest ChestUnlockCropSlot(string cropTemplateId, int slotIndex) => new LootChest(SpecType.CROP_SLOT, IdleNum.one, cropTemplateId) { dropLvl = slotIndex };
        /// <summary>
        /// Table sets carry no id, only the set index in dropLvl, with an amount of one.
        /// </summary>
        public static LootChest ChestUnlockTable(int tableSetIndex) => new LootChest(SpecType.TABLE_SET, IdleNum.one) { dropLvl = tableSetIndex };
        public static LootChest ChestSkipAdTix(IdleNum count) => new LootChest(SpecType.SkipAdTix, count);
        public static LootChest ChestWatchAd(IdleNum count) => new LootChest(SpecType.WatchAd, count);
        public static LootChest ChestRacePoints(IdleNum count) => new LootChest(SpecType.RacePt, count);
        /// <summary>
        /// An outfit profit bonus, added to the other outfit bonuses.
        /// </summary>
        public static LootChest ChestOutfitAllCoinMulAdditive(IdleNum mul) => new LootChest(SpecType.OutfitProfitMul, mul);
        /// <summary>
        /// Builds the same OutfitProfitMul entry as ChestOutfitAllCoinMulAdditive, so the two give
        /// equal records.
        /// </summary>
        public static LootChest ChestGearCoinMulAdditive(IdleNum mul) => new LootChest(SpecType.OutfitProfitMul, mul);
        public static LootChest ChestMergeEnergy(IdleNum count) => new LootChest(SpecType.MERGE_ENERGY, count);
        /// <summary>
        /// The caller picks the festival currency kind; ChestFestValentine is this with the kind
        /// fixed.
        /// </summary>
        public static LootChest ChestFest(SpecType festivalCurrency, IdleNum count) => new LootChest(festivalCurrency, count);
        public static LootChest ChestFestValentine(IdleNum count) => new LootChest(SpecType.FestivalCurrencyValentine, count);
        public static LootChest ChestPetFood(IdleNum count) => new LootChest(SpecType.PetFood, count);
        public static LootChest ChestMergeItem(string mbItemTemplateId) => new LootChest(SpecType.MergeItem, IdleNum.one, mbItemTemplateId);
        /// <summary>
        /// The int count is wrapped in an IdleNum, so a count of 3 gives one entry meaning three
        /// boxes of that template.
        /// </summary>
        public static LootChest ChestLootbox(string lootboxTemplateId, int count = 1) => new LootChest(SpecType.LootBox, new IdleNum(count), lootboxTemplateId);
        public static LootChest ChestVoucher(IdleNum count) => new LootChest(SpecType.Voucher, count);
        /// <summary>
        /// Holds the two platform product ids in prop1 and prop2 and leaves dropType null.
        /// </summary>
        public static LootChest ChestIAPProduct(string idIos, string idAndroid) => new LootChest(SpecType.MonetizationIAP, IdleNum.one) { prop1 = idIos, prop2 = idAndroid };
        public static LootChest ChestLootBoxKeySmall(IdleNum count) => new LootChest(SpecType.Key_SmallGearLootbox, count);
        public static LootChest ChestLootboxKeyOutfitSmall(IdleNum count) => new LootChest(SpecType.Key_SmallOutfitLootbox, count);
        public static LootChest ChestLootboxKeyOutfitLarge(IdleNum count) => new LootChest(SpecType.Key_BigOutfitLootbox, count);
        /// <summary>
        /// Passes a float where the constructor takes an IdleNum, so this relies on a conversion
        /// from float to IdleNum.
        /// </summary>
        public static LootChest ChestPerkCoinHarvestMul(float mul) => new LootChest(SpecType.PERK_HIVE_MUL, mul);
        /// <summary>
        /// Requirement entries use an object initialiser and set only specType and dropLvl. A total
        /// crop level of 40 becomes dropLvl 40 with no amount.
        /// </summary>
        public static LootChest ChestTotalCropLevel(int totalLvl) => new LootChest { specType = SpecType.CROP_LEVEL_TOTAL, dropLvl = totalLvl };
        public static LootChest ChestQuestCompleted(int count) => new LootChest { specType = SpecType.PRESTIGE_QUEST_COMPLETED, dropLvl = count };

        public override string ToString()
        {
            // Currencies have a null dropType, which leaves an empty gap between the kind and the
            // amount in the text.
            return $"[LootChest {specType} {dropType} x{dropCount} lvl {dropLvl}]";
        }
    }
}
