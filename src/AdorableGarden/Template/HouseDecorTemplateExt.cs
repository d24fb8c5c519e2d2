/*
 * Works out the runtime price of a house decor item from its template cost and caches it in
 * cachedCost. GetCost fills the cache only when it is empty, while OnPriceUpdated always
 * overwrites it. GetRuntimeCost branches on the cost currency. Coin and gem costs in houses whose
 * id starts with "Catalog" can become voucher costs, and other coin costs can be scaled by the
 * number of completed show rooms. Video-ad costs carry the ad watch count, and festival resource
 * costs can be halved. Every change except the ad count is gated by a ConfigUtilExt check.
 */
using System.Linq;
using UnityEngine;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Util.Config;

namespace Miraren.AdorableGarden.Template {
    public static class HouseDecorTemplateExt {
        // NOTE: Keep showRoomsCostMul in order: This is used to calculate
        // k in the line: y = kx + c
        private static Vector2[] showRoomsCostMul = new Vector2[]{
            new Vector2(1, 2.5f),
            new Vector2(2, 2.5f),
            new Vector2(3, 2.25f),
            new Vector2(4, 2.25f),
            new Vector2(5, 2.0f),
            new Vector2(8, 1.25f),
            new Vector2(9, 1.0f),
        };
        /// <summary>
        /// A value of -1 marks the count as not yet computed. Once set, it is never reset by this
        /// class.
        /// </summary>
        private static int showHouseTemplateCount = -1;
        
        /// <summary>
        /// On the first call, counts the templates whose approxGardenLvl is at least 0.
        /// </summary>
        private static int GetShowHouseTemplateCount() {
            if (showHouseTemplateCount < 0) {
                int count = 0;
                foreach (var houseTemplate in HouseTemplate.GetAll()) {
                    if (houseTemplate.approxGardenLvl >= 0) {
                        count++;
                    }
                }
                showHouseTemplateCount = count;
            }
            return showHouseTemplateCount;
        } // GetShowHouseTemplateCount
        /// <summary>
        /// Returns the decor's position in the house's decorCount array, matched by key, or -1 when
        /// it is absent.
        /// </summary>
        private static int GetDecorIndex(HouseTemplate houseTemplate, string houseDecorTemplateId) {
            for (int idx = 0; idx < houseTemplate.decorCount.Length; idx++) {
                if (houseTemplate.decorCount[idx].key == houseDecorTemplateId) {
                    return idx;
                }
            }
            return -1;
        } // GetDecorIndex
        
        private const string PREFIX_CATALOG_HOUSE = "Catalog";
        public static bool IsCatalogHouse(string houseTemplateId) {
            if (houseTemplateId == null) {
                return false;
            }
            return houseTemplateId.StartsWith(PREFIX_CATALOG_HOUSE);
        } // IsCatalogHouse
        /// <summary>
        /// Overwrites the cache unconditionally, whereas GetCost never replaces a value that is
        /// already cached.
        /// </summary>
        public static void OnPriceUpdated(HouseDecorTemplate houseDecorTemplate, HouseManager houseManager) {
            houseDecorTemplate.cachedCost = GetRuntimeCost(houseDecorTemplate, houseManager);
        }
        public static LootChest GetCost(HouseDecorTemplate houseDecorTemplate, HouseManager houseManager) {
            // A null template cost makes GetRuntimeCost return null, which leaves the cache null,
            // so such templates are recomputed on every call.
            if (houseDecorTemplate.cachedCost == null) {
                houseDecorTemplate.cachedCost = GetRuntimeCost(houseDecorTemplate, houseManager);
            }
            return houseDecorTemplate.cachedCost;
        } // GetCost
        
        private static LootChest GetRuntimeCost(HouseDecorTemplate houseDecorTemplate, HouseManager houseManager) {
            if (houseDecorTemplate.cost == null) {
                return houseDecorTemplate.cost;
            }
            if (houseDecorTemplate.cost.specType == SpecType.CURRENCY_COIN) {
                HouseTemplate houseTemplate = HouseTemplate.GetByHouseDecorId(houseDecorTemplate.templateId);
                
                // Voucher conversion is checked before the catalog test. In a catalog house, decor
                // at indices 0, 3, 6 and so on converts when the flag is on, while the rest keep
                // the template coin cost.
                if (NeedsVoucherCostConversion(houseDecorTemplate, houseTemplate)) {
                    return GetConvertedVouchersCost(houseDecorTemplate);
                }
                if (IsCatalogHouse(houseTemplate.templateId)) {
                    return houseDecorTemplate.cost;
                }
                LootChest costToReturn = houseDecorTemplate.cost;
                if (ConfigUtilExt.IsIncHouseDecorCostWhenLowShowRooms()) {
                    int numShowRooms = houseManager.completedHouseCount.Count;
                    int numHidden = GetShowHouseTemplateCount() - numShowRooms;
                    float costMul = MathUtil.GetInterpolationValue(HouseDecorTemplateExt.showRoomsCostMul, numShowRooms);
                    // At exactly 9 completed rooms the table value is 1.0, so the template cost is
                    // returned as is.
                    if (costMul == 1) {
                        return houseDecorTemplate.cost;
                    }
                    // The scaling is applied to a new LootChest built from the template cost, not
                    // to houseDecorTemplate.cost itself.
                    costToReturn = new LootChest(houseDecorTemplate.cost);
                    costToReturn.dropCount *= costMul;
                    // Rounds up to a multiple of 5. For example, 13 coins × 2.5 = 32.5, and 32.5 /
                    // 5 = 6.5 rounds up to 7, giving 35.
                    costToReturn.dropCount = new Miraren.Numeric.IdleNum(Mathf.Ceil((float)costToReturn.dropCount / 5) * 5);
                }
                return costToReturn;
            } else if (houseDecorTemplate.cost.specType == SpecType.CURRENCY_VIDEOAD) {
                int unlockAdWatched = houseManager.GetUnlockDecorWatchAdCount(houseDecorTemplate.templateId);
                // Sets dropLvl to the number of unlock ads already watched for this decor's
                // template id.
                return new LootChest(houseDecorTemplate.cost) {dropLvl = unlockAdWatched};
            } else if (houseDecorTemplate.cost.specType == SpecType.CURRENCY_GEM) {
                HouseTemplate houseTemplate = HouseTemplate.GetByHouseDecorId(houseDecorTemplate.templateId);
                
                if (NeedsVoucherCostConversion(houseDecorTemplate, houseTemplate)) {
                    return GetConvertedVouchersCost(houseDecorTemplate);
                }
                return houseDecorTemplate.cost;
            } else if (SpecTypeExt.IsFestivalResource(houseDecorTemplate.cost.specType)) {
                if (ConfigUtilExt.IsMay2025_HalfFestPrices()) {
                    LootChest chestCost = new LootChest(houseDecorTemplate.cost);
                    chestCost.dropCount *= 0.5;
                    // Halves the cost and rounds up, with a floor of 1. So 3 becomes 2, 1 stays 1,
                    // and 0 also becomes 1.
                    chestCost.dropCount = new Miraren.Numeric.IdleNum(Mathf.Max(1, Mathf.Ceil((float)chestCost.dropCount)));
                    return chestCost;
                }
                return houseDecorTemplate.cost;
            }
            return houseDecorTemplate.cost;
        } // GetRuntimeCost
        private static bool NeedsVoucherCostConversion(HouseDecorTemplate houseDecorTemplate, HouseTemplate houseTemplate) {
            if (!ConfigUtilExt.IsMonetize1_EndlessOffers()) {
                return false;
            }
            if (!IsCatalogHouse(houseTemplate.templateId)) {
                return false;
            }
            // The C# remainder keeps the sign of the left operand, so a decor that is not found
            // gives -1 % 3 = -1 and is not converted.
            if (GetDecorIndex(houseTemplate, houseDecorTemplate.templateId) % 3 == 0) {
                return true;
            }
            return false;
        }
        private static LootChest GetConvertedVouchersCost(HouseDecorTemplate houseDecorTemplate) {
            // The voucher count is the original count × 1.5, rounded by IdleNumUtil.RoundToInt, so
            // a cost of 40 becomes 60 vouchers.
            return LootChest.ChestVoucher(Miraren.Util.IdleNumUtil.RoundToInt(houseDecorTemplate.cost.dropCount * new Miraren.Numeric.IdleNum(1.5)));
        }
    } // HouseDecorTemplateExt
} // namespace Miraren.AdorableGarden.Template
