/*
 * Static helpers that answer balance and pricing questions against a game's managers: how much of
 * a reward a player owns, whether a cost can be paid, whether ads may be skipped and when daily
 * purchases reset. Each method reads the relevant manager by spec type or template id; the two
 * spec-type dispatchers throw for types they do not handle instead of returning a default.
 * SetChallengeGachaItems is the only method that changes state, writing store data and then
 * raising a model event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;
using Miraren.AdorableGarden;
using Miraren.Ads;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.EventsData;
using Miraren.Account;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// Extension methods for Stuff from MetaGame.
    /// </summary>
    public static class BaseGameExt
    {
        /// <summary>
        /// Reads the id from the meta manager's player data, not from the game argument, and yields
        /// null when no player record is loaded.
        /// </summary>
        public static string GetPlayerId(BaseGame game)
        {
            return MetaManager.instance.GetSubManager<PlayerDataSubManager>().GetDbPlayer()?.pid;
        }

        /// <summary>
        /// Festival skins win; the pet event's equipped skin is consulted only when the festival
        /// gives null or empty, and the result may still be null if neither manager exists.
        /// </summary>
        public static string GetSkinId(BaseGame game, string unitId)
        {
            string skinId = game.festivalManager?.skinsManager?.GetEquippedSkinId(unitId);
            if (string.IsNullOrEmpty(skinId))
            {
                skinId = game.petEventManager?.skinsManager?.GetEquippedSkinId(unitId);
            }
            return skinId;
        }

        public static IdleNum GetPlayerOwnCount(BaseGame game, LootChest chest)
        {
            if (chest == null) // just for force
            {
                return IdleNum.zero;
            }

            // Branches are checked in order, so a spec type matching several predicates is handled
            // by the first one.
            if (SpecTypeExt.IsResource(chest.specType))
            {
                return SpecTypeExtension.GetPlayerOwnCount(chest.specType, game);
            }
            else if (SpecTypeExt.IsEquipment(chest.specType))
            {
                string equipmentTemplateId = chest.dropType;
                // Equipment is counted by instances: three gears of the template give 3.
                List<long> ownedNums = game.gearManager.GetGearsByTemplateId(equipmentTemplateId);
                if (ownedNums == null || ownedNums.Count == 0)
                {
                    return IdleNum.zero;
                }
                return new IdleNum(ownedNums.Count);
            }
            else if (SpecTypeExt.IsSharedPerk(chest.specType))
            {
                Perk perk = game.metaPerksManager.GetPerk(chest.dropType);
                if (perk == null)
                {
                    return IdleNum.zero;
                }
                // For shared perks the owned count is the perk level.
                return new IdleNum(perk.lvl);
            }
            else if (chest.specType == SpecType.HouseDecorIngredient || chest.specType == SpecType.HouseDecor)
            {
                return new IdleNum(game.houseManager.GetHouseDecorOwnedCount(chest.dropType));
            }
            else if (chest.specType == SpecType.SkinShard)
            {
                return new IdleNum(game.outfitManager.GetShardCount(chest.dropType));
            }
            else if (SpecTypeExt.IsFestivalResource(chest.specType))
            {
                return game.festivalManager.resourceManager.Get(chest.specType);
            }
            else if (SpecTypeExt.IsMergeResource(chest.specType) || SpecTypeExt.IsMergeCurrency(chest.specType))
            {
                // Merge stamina is read from the event's energy instead of its resource store.
                if (chest.specType == SpecType.MergeStamina)
                {
                    return new IdleNum(game.mergeEventManager.GetEnergy());
                }
                return game.mergeEventManager.resourceManager.Get(chest.specType);
            }
            else if (chest.specType == SpecType.Bunting)
            {
                return IdleNum.zero;
            }
            else if (chest.specType == SpecType.PetTreat)
            {
                string petTreatSkinId = game.festivalManager?.skinsManager?.GetEquippedSkinId("MamaBear001GuestUnitTemplate");
                // Yields 1 when the chest's drop id is the skin equipped on that guest unit and 0
                // otherwise, so it works as an owned flag.
                return new IdleNum((double)(petTreatSkinId == chest.dropType ? 1 : 0));
            }
            else
            {
                throw new UnityEngine.UnityException("[BaseGameExt].GetPlayerOwnCount Unsupported spec type: " + chest.specType);
            }
        }

        public static bool IsCanSkipAds(BaseGame game)
        {
            Perk perk = game.metaPerksManager.GetPerk("PermaNoAdsSharedPerkTemplate");
            // A missing perk and a level-zero perk both mean ads are shown.
            return perk != null && perk.lvl > 0;
        }

        public static long GetNextDailyPurchaseResetAt(BaseGame game)
        {
            long ONE_DAY_IN_SECONDS = 24 * 60 * 60;
            // Adds one day minus a second to the start of the current day, giving its last second:
            // a start of 1,700,000,000 gives 1,700,086,399.
            return ServerTimeSubManager.startOfDayInLA.ToUnixTimeSeconds() + ONE_DAY_IN_SECONDS - 1;
        }

        public static int GetHouseDecorUnlockHearts(BaseGame game, string houseDecorId)
        {
            HouseDecorTemplate houseDecorTemplate = HouseDecorTemplate.GetById(houseDecorId);
            HouseTemplate house = HouseTemplate.GetByHouseDecorId(houseDecorId);
            // Ownership lowers the price only for decor whose house template id starts with
            // Catalog.
            if (house == null || !house.templateId.StartsWith("Catalog")) // Cannot be purchased since it is already unlocked
            {
                return houseDecorTemplate.unlockHeart;
            }
            // If owned, return 0 heart
            return game.houseManager.GetHouseDecorOwnedCount(houseDecorId) > 0 ? 0 : houseDecorTemplate.unlockHeart;
        }

        /// <summary>
        /// Returns true if player has enough LootChest, false otherwise.
        /// IMPORTANT: Null is considered as true.
        /// </summary>
        public static bool IsHaveEnough(BaseGame game, LootChest chest)
        {
            if (chest == null) // just for force
            {
                return true;
            }

            // Diamond, an ad (paid by watching it) and Heart always count as enough, without checking
            // the balance.
            if (chest.specType == SpecType.Diamond || chest.specType == SpecType.WatchAd)
            {
                return true;
            }
            else if (chest.specType == SpecType.Heart)
            {
                return true;
            }
            else if (SpecTypeExt.IsFestivalResource(chest.specType))
            {
                // Costs are compared against dropCount, so a balance equal to the cost counts as
                // enough.
                return game.festivalManager.resourceManager.Get(chest.specType) >= chest.dropCount;
            }
            else if (SpecTypeExt.IsMergeCurrency(chest.specType))
            {
                return game.mergeEventManager.resourceManager.Get(chest.specType) >= chest.dropCount;
            }
            // Any other spec type, including merge resources that are not merge currency, throws.
            throw new UnityException("[BaseGameExt].IsHaveEnough unsupportedType: " + chest.specType);
        }

        public static void SetChallengeGachaItems(BaseGame game, LootChest[] items)
        {
            game.storeManager.challengeHStoreData.gachaItems = items;
            // The store is updated before the event fires, so listeners see the new items; the
            // event data object comes from a shared pool.
            game.ModelEventChallengeGachaItemsUpdated?.Invoke(EventDataPool.instance.GetModelEventChallengeGachaItemsUpdatedData(items));
        }
    }
}
