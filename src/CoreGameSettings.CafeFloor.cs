/*
 * Holds the cafe's fixed tuning data as public fields and turns the rarity and level tables into
 * costs. Template ids name decor slots, staff and the starting guests. The arrays are read by
 * index, either directly or through the getters below, which cast a rarity to int or clamp a level
 * index.
 */
using UnityEngine;

namespace Miraren
{
    /// <summary>
    /// The fixed settings of the cafe floor, staff and sanctuary.
    /// </summary>
    public partial class CoreGameSettings
    {
        public string cafeTruckDecorSlotId = "CafeTruckDecorSlotData";
        public string bakeryWindmillDecorSlotId = "BakeryWindmillDecorSlotData";
        public string bakeryOvenDecorSlotId = "BakeryOvenDecorSlotData";
        public string sanctuaryMaker1DecorSlotId = "SanctuaryMaker1DecorSlotData";
        public string sanctuaryMaker2DecorSlotId = "SanctuaryMaker2DecorSlotData";
        public string sanctuaryHatchery1DecorSlotId = "SanctuaryHatchery1DecorSlotData";
        public string sanctuaryHatchery2DecorSlotId = "SanctuaryHatchery2DecorSlotData";
        public string sanctuaryBarnDecorSlotId = "SanctuaryBarnDecorSlotData";
        public string sanctuaryFenceDecorSlotId = "SanctuaryFenceDecorSlotData";
        public string sanctuaryPot1DecorSlotId = "SanctuaryPot1DecorSlotData";
        public string sanctuaryPot2DecorSlotId = "SanctuaryPot2DecorSlotData";
        public string sanctuaryPot3DecorSlotId = "SanctuaryPot3DecorSlotData";
        public string sanctuaryPot4DecorSlotId = "SanctuaryPot4DecorSlotData";
        public string staffPromoterTemplateId = "PromoterStaffUnitData";
        public string staffIcebreakerTemplateId = "IcebreakerStaffUnitData";
        /// <summary>
        /// The promoter and icebreaker ids above also appear in this list.
        /// </summary>
        public string[] staffTemplateIds = { "ChefStaffUnitData", "PromoterStaffUnitData", "WaiterStaffUnitData", "AccountantStaffUnitData", "MusicianStaffUnitData", "BakerStaffUnitData", "SalesmanStaffUnitData", "SailorStaffUnitData", "SeerStaffUnitData", "AttendantStaffUnitData", "IcebreakerStaffUnitData", "TreasureHunterStaffUnitData", "GardenerStaffUnitData", "GodmotherStaffUnitData", "ChocolatierStaffUnitData", "ConfectionerStaffUnitData" };
        public string[] initialGuestList = { "DownKittyGuestUnitData", "Rabbit01GuestUnitData", "Beaver01GuestUnitData", "Lion01GuestUnitData" };
        public string lastBasicTutorialId = "UseOliver";
        public int maxUnitLvl = 20;
        /// <summary>
        /// 19 entries, one for each step from level 1 up to maxUnitLvl 20, read through
        /// GetUnitXpToNextLevel.
        /// </summary>
        public int[] unitXpToNextLevel = { 5, 10, 20, 35, 50, 70, 90, 120, 150, 190, 230, 280, 330, 390, 450, 520, 600, 690, 780 };
        public int staffButtonUnlockStarLvl = 3;
        public int maxGuestsInQueue = 6;
        public int promoteMaxValue = 100;
        public int promoteResetSec = 600;
        public int promoteAutoValue = 20;
        public int[] promoteValues = { 50, 34, 25, 20 };
        /// <summary>
        /// The x values rise, and the last is int.MaxValue, which is above every finite value
        /// compared against it.
        /// </summary>
        public Vector2[] minPromoteValuesByStars = { new Vector2(10, 50), new Vector2(100, 34), new Vector2(int.MaxValue, 25) };
        public int watchAdAutoPromoteSec = 120;
        public int secSpeedUpPerGem = 50;
        public int secSpeedUpPerAd = 1800;
        /// <summary>
        /// Five costs, and the first is free.
        /// </summary>
        public int[] sanctuaryCraftSlotUnlockCosts = { 0, 10, 20, 40, 80 };
        /// <summary>
        /// The double literal becomes a SkyNum through its implicit conversion.
        /// </summary>
        public Numeric.SkyNum acornTipsMulOnAds = 2.5;
        public float flourTipsMulOnAds = 2.5f;

        public int fairyMaxLvl = 20;
        /// <summary>
        /// Read by (int)rarity, so each rarity table needs an entry for every rarity value, or the
        /// getters throw IndexOutOfRangeException.
        /// </summary>
        public int[] fairyShardsToUnlockByRarity = { 0, 10, 20, 40 };
        public int[] skinShardsToUnlockByRarity = { 0, 10, 20, 40, 80 };
        public int[] skinMaxLvlByRarity = { 1, 5, 5, 5, 5 };

        public int GetFairyMaxLvl()
        {
            return fairyMaxLvl;
        }

        public int GetFairyShardsToUnlock(TravellersCafe.Template.FairyUnitData.Rarity rarity)
        {
            // The rarity's numeric value is the array index.
            return fairyShardsToUnlockByRarity[(int)rarity];
        }

        /// <summary>
        /// Shards a fairy of the rarity at lvl needs for the next level: its unlock shards times the level.
        /// </summary>
        public int GetFairyShardsToNextLevel(TravellersCafe.Template.FairyUnitData.Rarity rarity, int lvl)
        {
            // Example: a rarity whose unlock cost is 20, at lvl 3, needs 20 × 3 = 60; a rarity
            // with cost 0 needs 0 at every level.
            return GetFairyShardsToUnlock(rarity) * lvl;
        }

        public int GetSkinsMaxLvl(TravellersCafe.Template.SkinData.Rarity rarity)
        {
            return skinMaxLvlByRarity[(int)rarity];
        }

        /// <summary>
        /// A DEFAULT skin is owned from the start, so it takes no shards.
        /// </summary>
        public int GetSkinShardsToUnlock(TravellersCafe.Template.SkinData.Rarity rarity)
        {
            return skinShardsToUnlockByRarity[(int)rarity];
        }

        public int GetSkinShardsToNextLevel(TravellersCafe.Template.SkinData.Rarity rarity, int lvl)
        {
            // Same rule as for fairies: an unlock cost of 40 at lvl 2 gives 80 shards.
            return GetSkinShardsToUnlock(rarity) * lvl;
        }

        /// <summary>
        /// Hearts a unit at level index + 1 needs for the next level.
        /// </summary>
        public int GetUnitXpToNextLevel(int index)
        {
            // The index is clamped, so -1 reads the first entry, 5, and 25 reads the last, 780,
            // instead of throwing.
            return unitXpToNextLevel[Mathf.Clamp(index, 0, unitXpToNextLevel.Length - 1)];
        }
    }
}
