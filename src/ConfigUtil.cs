/*
 * Gathers the game's tuning values for remote config and A/B tests: key names for stored or remote
 * values, a Firebase defaults map for three of those keys, and getters that return fixed values.
 * Other getters are derived from these base getters. The gate-flags bitmask controls max promote
 * energy, the ads auto-promote limit and whether IAP auto-promote shows. The offer mode controls
 * whether offers are generated and whether they pop up. The special guest frequency mode sets a
 * cooldown multiplier and a decor cost multiplier. GetModifiedDecorCosts applies that decor
 * multiplier, together with a room perk, to the acorn costs of decor.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using Miraren.Account;
using Miraren.BundleVersion;
using Miraren.Numeric;
using Miraren.TravellersCafe;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using Miraren.Util;
using UnityEngine;

namespace Miraren
{
    public static partial class ConfigUtil
    {
        #region PlayerPrefs
        /// <summary>
        /// Key strings in the PlayerPrefs region; MAX_PROMOTE_ENERGY and IS_ACORN_COST_HIGH are
        /// also keys in the Firebase defaults map below.
        /// </summary>
        const string MAX_PROMOTE_ENERGY = "MaxPromEn";
        const string IS_ACORN_COST_HIGH = "AcornCostHi";
        const string BATTLE_PASS_UNLOCK_STARS = "BPUnlockAt";
        const string OFFER_MODE = "OfferMode";
        const string PROMOTE_GEM_MUL = "PromoteGemMul";
        const string STORE_TAB_MODE = "StoreTabMode";
        const string LIVE_EVENT_UNLOCK_STARS = "LiveEventStarsAt";
        const string IS_LOWER_EVENT_COST = "IsLowerEventCost";
        const string SPECIAL_GUEST_FREQ_MODE = "SpecialGuestFreqMode";
        #endregion

        /// <summary>
        /// Base for the offer-mode enum values, so Offers_ALL, Offers_NoPopUp and Offers_None come
        /// out as 10, 11 and 12.
        /// </summary>
        const int VERSION_OFFER_MODE_BASE = 10;
        
        /// <summary>
        /// Every bit represents a feature flag. 
        /// </summary>
        const string GATE_FLAGS = "GateFlags";

        /// <summary>
        /// Values sit in numeric bands: offers 10 to 12, store 15 to 17, promoter cost 20 to 22,
        /// with NONE at 0.
        /// </summary>
        public enum AB_VERSION
        {
            NONE,
            Offers_ALL = VERSION_OFFER_MODE_BASE,
            Offers_NoPopUp = VERSION_OFFER_MODE_BASE + 1,
            Offers_None = VERSION_OFFER_MODE_BASE + 2,
            StoreBaseline = 15,
            StoreHigherPromoteCost = 16,
            StoreRandomTab = 17,
            PromoterCost_40 = 20,
            PromoterCost_60 = 21,
            PromoterCost_80 = 22,
        }

        public static AB_VERSION GetABVersion()
        {
            // playerData may be null here, so the timestamp check on non-iOS platforms only runs
            // when it exists.
            var playerData = MetaManager.instance?.GetSubManager<PlayerDataSubManager>()?.GetDbPlayerData();
            
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return AB_VERSION.NONE;
            }
            
            if (playerData != null && playerData.createdAt > DateTimeOffset.FromUnixTimeSeconds(1684445691))
            {
                return AB_VERSION.NONE;
            }
            
            return AB_VERSION.NONE;
        }

        public static Dictionary<string, object> GetFirebaseDefaultRemoteConfigs() 
        {
            // Builds a new dictionary on each call, so callers can't change the defaults that
            // later calls see.
            return new Dictionary<string, object>
            {
                { MAX_PROMOTE_ENERGY, 0 },
                { IS_ACORN_COST_HIGH, false },
                { GATE_FLAGS, 0 },
            };
        }

        public static int GetSpecialGuestFreqMode() => 0;

        /// <summary>
        /// Mode 0 gives a 1x cooldown and any other mode gives 0.5x; the current mode of 0 gives 1.
        /// </summary>
        public static float GetSpecialGuestCDMul() => GetSpecialGuestFreqMode() == 0 ? 1f : 0.5f;
        /// <summary>
        /// Modes 0 and 1 leave decor costs at 1x, and modes above 1 raise them to 1.25x.
        /// </summary>
        public static SkyNum GetDecorCostMulBySpecialGuestMode() => GetSpecialGuestFreqMode() <= 1 ? 1f : 1.25;
        public static LootData.Chest[] GetModifiedDecorCosts(Miraren.TravellersCafe.Core.CoreGame game, DecorData decorData)
        {
            // Goes from decor to slot id to room, because the perk lookup below is scoped by the
            // room's templateId.
            string decorSlotId = DecorSlotData.GetDecorSlotIdByDecorId(decorData.templateId);
            var room = game.GetRoomByDecorSlot(decorSlotId);
            // The perk value is added to one, so a perk total of 0.2 gives a 1.2 multiplier.
            SkyNum discountMultiplier = SkyNum.One + game.CountPerkValue(SpecType.Cus_IncomeMulDecorCost, room.templateId);
            
            var setData = DecorSetData.GetDecorSetByDecorId(decorData.templateId);
            // The special guest multiplier applies only to decor that belongs to a set whose index
            // isn't 10010.
            if (setData != null && setData.index != 10010)
            {
                discountMultiplier *= GetDecorCostMulBySpecialGuestMode();
            }

            var costs = decorData.costs;
            
            var modifiedCosts = new System.Collections.Generic.List<LootData.Chest>();
            // When the multiplier is exactly One, decorData.costs is returned as is, the same
            // array and not a copy.
            if (discountMultiplier != SkyNum.One)
            {
                foreach (var chest in decorData.costs)
                {
                    if (chest.specType == SpecType.Acorn)
                    {
                        // Scales acorn costs, then rounds down to a multiple of 50 by integer
                        // division: 1030 × 1.2 = 1236, and 1236 / 50 * 50 = 1200. Other chest
                        // types are copied over unchanged.
                        var chestCost = LootData.Chest.ChestAcorn((chest.dropCount * discountMultiplier).RoundToLong() / 50 * 50);
                        modifiedCosts.Add(chestCost);
                    }
                    else
                    {
                        modifiedCosts.Add(chest);
                    }
                }

                costs = modifiedCosts.ToArray();
            }
            
            return costs;
        }

        public static bool IsLowerEventCost() => true;

        public static int GetBattlePassUnlockStars() => 50;
        public static int GetLiveEventUnlockStars() => 200;

        /// <summary>
        /// Bit 1 of the gate flags; with flags of 7 this returns 40.
        /// </summary>
        public static int GetMaxPromoteEnergy() => (GetGateFlags() & 1) > 0
            ? 40
            : 0;
        
        public static bool GetIsAcornCostHigh() => false;

        public static int GetGateFlags() => 7; 
        
        public static int GetPromoteGemMul() => 3;
        
        public static int GetOfferMode() => 2;
        /// <summary>
        /// Mode 2 shows pop-ups and generates offers, mode 1 only generates offers, and mode 0 does
        /// neither.
        /// </summary>
        public static bool IsOfferShowPopUps() => GetOfferMode() >= 2;
        public static bool IsGenerateOffers() => GetOfferMode() >= 1;
        /// <summary>
        /// Bit 2 of the gate flags allows up to 4 ad auto-promotes; with flags of 7 it is set.
        /// </summary>
        public static int GetMaxAdsAutoPromote() => (GetGateFlags() & 2) > 0
            ? 4
            : 0; 
        /// <summary>
        /// Bit 4 of the gate flags; with flags of 7 it is set, so this returns true.
        /// </summary>
        public static bool IsShowIAPAutoPromote() => (GetGateFlags() & 4) > 0;

        public static bool GetIsShowShareButton() => true;

        public static bool IsRandomStoreTab() => false;
    }
}
