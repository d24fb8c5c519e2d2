using System.Collections.Generic;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Buff;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.Core
{
    /// <summary>
    /// What the floor views ask the cafe: room, staff and recipe unlocks, the treasure hunt's dig cost, the
    /// sanctuary's cached alerts, baking counts and the locks that hold back promoting.
    /// </summary>
    public partial class CoreGame
    {
        readonly Dictionary<string, int> promoteLocks = new Dictionary<string, int>();

        public LootData.Chest[] GetRoomUnlockCosts(string roomId)
        {
            return RoomData.GetRoomByTemplateId(roomId)?.unlockCosts ?? new LootData.Chest[0];
        }

        public LootData.Chest GetRoomUnlockRequirement(string roomId)
        {
            return RoomData.GetRoomByTemplateId(roomId)?.unlockRequirement;
        }

        /// <summary>
        /// A locked room whose requirement is met and whose cost the player has.
        /// </summary>
        public bool IsCanUnlockRoom(string roomId)
        {
            if (RoomData.GetRoomByTemplateId(roomId) == null || IsRoomUnlocked(roomId))
            {
                return false;
            }
            LootData.Chest requirement = GetRoomUnlockRequirement(roomId);
            return (requirement == null || IsUnlockRequirementMet(requirement)) && IsHaveEnough(GetRoomUnlockCosts(roomId));
        }

        /// <summary>
        /// A staff not hired yet whose requirements are met; with isCheckCost the player must also have the cost.
        /// </summary>
        public bool IsCanUnlockStaff(string staffId, bool isCheckCost = false)
        {
            StaffUnitData staffData = UnitData.GetUnitById(staffId) as StaffUnitData;
            if (staffData == null || staffManager.Get(staffId) != null)
            {
                return false;
            }
            foreach (LootData.Chest requirement in staffData.unlockRequirements ?? new LootData.Chest[0])
            {
                if (!IsUnlockRequirementMet(requirement))
                {
                    return false;
                }
            }
            return !isCheckCost || staffData.unlockCost == null || IsHaveEnough(staffData.unlockCost);
        }

        /// <summary>
        /// A recipe not unlocked yet whose stars and requirements are met.
        /// </summary>
        public bool IsCanUnlockRecipe(string recipeId)
        {
            CafeRecipeData recipe = CafeRecipeData.GetRecipeById(recipeId);
            if (recipe == null || IsRecipeUnlocked(recipeId))
            {
                return false;
            }
            return CountPerkValue(SpecType.StarPoint).RoundToLong() >= recipe.GetStarsRequired() && IsRecipeUnlockRequirementsMet(recipeId, out _);
        }

        /// <summary>
        /// Spades one dig takes: the spades per dig, changed by the dig cost perks.
        /// </summary>
        public LootData.Chest GetTreasureHuntDigCost()
        {
            long spades = (CountPerkValue(SpecType.SpadePerDig) + CountPerkValue(SpecType.Perk_TreasureHunt_DigCost)).RoundToLong();
            return new LootData.Chest(SpecType.SPADE, System.Math.Max(0, spades));
        }

        /// <summary>
        /// Holds back promoting for as long as any lock is taken (e.g. while a special guest's game runs); a
        /// key may be taken more than once and is free when each take is given back.
        /// </summary>
        public void IncPromoteLock(string lockKey)
        {
            promoteLocks.TryGetValue(lockKey, out int count);
            promoteLocks[lockKey] = count + 1;
        }

        public void DecPromoteLock(string lockKey)
        {
            if (promoteLocks.TryGetValue(lockKey, out int count))
            {
                if (count <= 1)
                {
                    promoteLocks.Remove(lockKey);
                }
                else
                {
                    promoteLocks[lockKey] = count - 1;
                }
            }
        }

        public bool IsPromoteLocked()
        {
            return promoteLocks.Count > 0;
        }

        public int CalcNumTimesToBake() => CoreGameAIExtension.CalcNumTimesToBake(this);

        public long GetMaxBakeTimes() => CoreGameAIExtension.GetMaxBakeTimes(this);

        public float GetWatchAdAutoPromoteSecLeft() => SpecialUnitsBuffManager.GetWatchAdAutoPromoteSecLeft(this);

        public bool IsCanClaimItemCached() => SanctuaryAISubControllerExtension.IsCanClaimItemCached(this);

        public bool IsCanHarvestCached() => SanctuaryPotAISubControllerExtension.IsCanHarvestCached(this);

        public bool IsFairyAlertCached() => SanctuaryFairyAISubControllerExtension.IsFairyAlertCached(this);

        public bool IsHaveHatchableEgg() => SanctuaryEggAISubControllerExtension.IsHaveHatchableEgg(this);
    }
}
