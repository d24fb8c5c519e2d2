/*
 * Extension methods on HouseGame that hold the model-side rules for houses, decor, pets, skins,
 * resources and the house challenge vote. Most mutating methods follow one pattern. They read a
 * manager's value, change it, read it again, and raise a model event built from EventDataPool that
 * carries both the before and after values. Resource changes are routed by where a SpecType falls
 * between marker enum values, and the same ranges appear in GrantLoot, ConsumeCost, IsHaveEnough
 * and ModifyResourceCount. Alert and unlock queries call one another, and instance lookups by id
 * scan every house through FindHouseDecor or FindHousePet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Miraren.Analytics;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;
using Miraren.Util;
using Miraren.Util.Config;
using Miraren.SkyStore;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// Stateless helpers: all state lives in the HouseGame managers (houseManager,
    /// metaResourceManager, mergeEventManager, festivalManager, playerStatsManager), so these
    /// methods can be called in any order once those managers exist.
    /// </summary>
    public static class HouseGameExt
    {
        /// <summary>
        /// Connects mergeEventManager's energy and queue notifications to the game's own handler
        /// methods; metaSaveGame is not read here.
        /// </summary>
        public static void Initialize(this HouseGame game, MetaSaveGame metaSaveGame)
        {
            // Removing this game's handler before subscribing leaves other subscribers in place.
            // Calling Initialize again therefore leaves exactly one of this game's handlers per
            // event instead of stacking duplicates.
            game.mergeEventManager.ModelEventMergeEnergy -= game.OnModelEventMergeEnergyChanged;
            game.mergeEventManager.ModelEventMergeEnergy += game.OnModelEventMergeEnergyChanged;
            game.mergeEventManager.ModelEventMergeQueueUpdated -= game.OnModelEventMergeQueueUpdated;
            game.mergeEventManager.ModelEventMergeQueueUpdated += game.OnModelEventMergeQueueUpdated;
        }

        /// <summary>
        /// The whole method runs only when some decor is flagged unseen; otherwise it returns
        /// without touching any house.
        /// </summary>
        public static void PostInitialize(this HouseGame game, MetaSaveGame metaSaveGame)
        {
            {
                // previously seen decors
                if (game.IsHaveUnseenDecors())
                {
                    // Only Our-category houses are scanned; the list itself, each house and each
                    // decor list may be null, and every null is skipped.
                    List<House> houses = game.houseManager.GetHousesByCategory(HouseCategory.Our);
                    if (houses != null)
                    {
                        foreach (var house in houses)
                        {
                            if (house == null) { continue; }
                            foreach (var kvp in house.decorsInUse)
                            {
                                var list = kvp.Value;
                                if (list != null)
                                {
                                    foreach (var d in list)
                                    {
                                        // The seen flag is set by template id, so one placed copy
                                        // clears the flag for every copy of that template.
                                        game.SetHouseDecorSeen(d.templateId, true);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public static float GetMoveSpeed(this HouseGame game, Unit unit)
        {
            // The unit's movespeed stat scales its base speed, e.g. a stat of 1.5 with a base
            // speed of 2 gives 3.0; the stat value is cast through double to float.
            return (float) (double) unit.movespeed.GetValue() * UnitUtil.GetUnitBaseMoveSpeed(unit);
        }

        /// <summary>
        /// Compares the Heart resource on hand with the number needed for the next level, which the
        /// heart level template derives from the lifetime HeartCollected stat.
        /// </summary>
        public static bool IsReadyToHeartLvlUp(this HouseGame game)
        {
            int totalHeartCount = game.playerStatsManager.GetPlayerStat<int>(PlayerStat.HeartCollected, 0);
            int heartToNextLvl = HeartLvlTemplate.GetHeartLvlTemplate().GetHeartsToNextLvl(totalHeartCount);
            LootChest.ChestHeart(new IdleNum(heartToNextLvl));
            // Example: if the template says 40 hearts are needed and 35 are held, the result is
            // false; 40 or more gives true.
            return game.metaResourceManager.Get(SpecType.Heart) >= (double) heartToNextLvl;
        }

        /// <summary>
        /// Grant => increase resources by amount
        /// </summary>
        public static void GrantLoot(this HouseGame game, LootChest reward, AnalyticsSource src = AnalyticsSource.Unknown, string secondaryContext = null)
        {
            // The branches are tried in order and the range checks exclude the marker values
            // themselves, so a type inside the meta range is handled here even if a later test
            // would also match it.
            if (SpecType.InMetaResource < reward.specType && reward.specType < SpecType.InEventResource)
            {
                game.ModifyResourceCount(reward.specType, reward.dropCount, src, secondaryContext);
            }
            else if (reward.specType.IsFestivalResource())
            {
                game.ModifyResourceCount(reward.specType, reward.dropCount, src, secondaryContext);
            }
            else if (SpecType.Decor == reward.specType)
            {
                // For decor, dropType carries the decor template id and the IdleNum amount is
                // rounded to a whole count, e.g. 2.6 becomes 3 copies under standard rounding.
                game.ModifyHouseDecorOwnedCount(reward.dropType, reward.dropCount.RoundToInt());
            }
            else if (reward.specType == SpecType.MergeEnergy)
            {
                // Merge energy is kept by mergeEventManager rather than in a ResourceManager, so
                // it is changed directly with a rounded integer.
                game.mergeEventManager.ModifyEnergy(reward.dropCount.RoundToInt());
            }
            else if (SpecType.InMergeResource < reward.specType && reward.specType < SpecType.InMergeEventResource)
            {
                game.ModifyResourceCount(reward.specType, reward.dropCount, src, secondaryContext);
            }
            else if (SpecType.MergeItemCreate == reward.specType)
            {
                // Queues exactly one item of dropType per grant; dropCount is not used on this
                // path.
                game.mergeEventManager.QueueAddItem(reward.dropType);
            }
            else
            {
                // Any other SpecType aborts the grant with an exception rather than dropping the
                // reward silently.
                throw new UnityException("[HouseGameExt].GrantLoot Unsupported Spec Type: " + reward.specType);
            }
        }

        /// <summary>
        /// Consumes => decreases resources by cost
        /// </summary>
        public static void ConsumeCost(this HouseGame game, LootChest cost, AnalyticsSource src = AnalyticsSource.Unknown, string secondaryContext = null)
        {
            // A null cost is treated as free and changes nothing, which matches IsHaveEnough
            // treating a null chest as affordable.
            if (cost == null) { return; }
            if (SpecType.InMetaResource < cost.specType && cost.specType < SpecType.InEventResource)
            {
                // Spending is expressed as a negative delta, zero minus dropCount, passed to the
                // ModifyResourceCount overload that takes an analytics source.
                game.ModifyResourceCount(cost.specType, IdleNum.zero - cost.dropCount, src, secondaryContext);
            }
            else if (cost.specType.IsFestivalResource())
            {
                game.ModifyResourceCount(cost.specType, IdleNum.zero - cost.dropCount, src, secondaryContext);
            }
            else if (cost.specType.IsMergeCurrency())
            {
                // Merge currencies are recognised by IsMergeCurrency here, while GrantLoot grants
                // merge resources by their enum range.
                game.ModifyResourceCount(cost.specType, IdleNum.zero - cost.dropCount, src, secondaryContext);
            }
            else
            {
                // Cost types outside the three handled groups throw instead of being ignored.
                throw new UnityException("[HouseGameExt].ConsumeCost unhandled type: " + cost.specType);
            }
        }

        public static bool IsHaveEnough(this HouseGame game, LootChest chest)
        {
            // A null chest counts as affordable, so costless items always pass.
            if (chest == null) { return true; }
            if (SpecType.InMetaResource < chest.specType && chest.specType < SpecType.InEventResource)
            {
                // Meta resources are compared directly against metaResourceManager; every other
                // type is handed to the BaseGameExt version of this check.
                return game.metaResourceManager.Get(chest.specType) >= chest.dropCount;
            }
            else
            {
                return BaseGameExt.IsHaveEnough(game, chest);
            }
        }

        public static bool IsRequirementMet(this HouseGame game, LootChest req)
        {
            // The result is false for any req, including null.
            return false;
        }

        /// <summary>
        /// Adds up independent alert sources into one badge count. Example: a challenge is open
        /// (1), two decor ids are unseen (2), one request-house decor is missing and affordable
        /// (1), there are no house options and the house cannot complete, giving 4.
        /// </summary>
        public static int GetHouseAlertCount(this HouseGame game)
        {
            int alertCount = 0;
            {
                // challenge alert
                if (game.IsCanEnterOrVoteChallenge())
                {
                    alertCount++;
                }
            }
            {
                // unseen house decor
                alertCount += game.IsOurHouseUnlocked() ? game.houseManager.unseenHouseDecorIds.Count : 0;
            }
            {
                // unfinished house decor with sufficient resources
                House request = game.houseManager.GetHouse(HouseType.Request);
                if (request != null)
                {
                    var decors = HouseTemplate.GetById(request.houseTemplateId).decorCount;
                    foreach (var pair in decors)
                    {
                        string houseDecorTemplateId = pair.key;
                        int count = pair.value;
                        // Each decor entry in the template adds at most one alert, however many
                        // copies are missing; needing 3 and having 1 still adds 1.
                        if (request.CountHouseDecor(houseDecorTemplateId) < count
                            && game.IsShowDecorPurchasableAlert(houseDecorTemplateId))
                        {
                            alertCount++;
                        }
                    }
                }
            }
            {
                // house option to choose (has options)
                if (game.houseManager.houseOptions != null
                    && game.houseManager.houseOptions.Length > 0)
                {
                    alertCount++;
                }
            }
            {
                // house decor finishable (can click on request house right now to get the alert)
                if (game.IsCanHouseComplete())
                {
                    alertCount++;
                }
            }
            return alertCount;
        }

        /// <summary>
        /// Same search as IsHaveHouseDecorPurchasable, fixed to the Festival house.
        /// </summary>
        public static bool IsHaveFestivalHouseDecorPurchasable(this HouseGame game)
        {
            var houseType = HouseType.Festival;
            House house = game.houseManager.GetHouse(houseType);
            if (house != null)
            {
                var houseTemplate = HouseTemplate.GetById(house.houseTemplateId);
                if (houseTemplate == null) { return false; }
                foreach (var decor in houseTemplate.decorCount)
                {
                    // Only decor still below its template count is checked, and the first
                    // affordable one ends the search.
                    if (house.CountHouseDecor(decor.key) < decor.value)
                    {
                        var cost = HouseDecorTemplate.GetById(decor.key).GetCost(game.houseManager);
                        // A null cost passes IsHaveEnough, and GatedContent or RealMoney costs are
                        // not filtered out here, unlike IsShowDecorPurchasableAlert.
                        if (game.IsHaveEnough(cost))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Reports whether the given house has any decor below its template count whose cost
        /// IsHaveEnough accepts; a missing house or template gives false.
        /// </summary>
        public static bool IsHaveHouseDecorPurchasable(this HouseGame game, HouseType houseType)
        {
            House house = game.houseManager.GetHouse(houseType);
            if (house != null)
            {
                var houseTemplate = HouseTemplate.GetById(house.houseTemplateId);
                if (houseTemplate == null) { return false; }
                foreach (var decor in houseTemplate.decorCount)
                {
                    if (house.CountHouseDecor(decor.key) < decor.value)
                    {
                        var cost = HouseDecorTemplate.GetById(decor.key).GetCost(game.houseManager);
                        if (game.IsHaveEnough(cost))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Narrower than IsHaveHouseDecorPurchasable: a decor with no cost, a gated cost or a
        /// real-money cost never raises this alert, even when it is still missing.
        /// </summary>
        public static bool IsShowDecorPurchasableAlert(this HouseGame game, string decorTemplateId)
        {
            var cost = HouseDecorTemplate.GetById(decorTemplateId).GetCost(game.houseManager);
            if (cost != null
                && cost.specType != SpecType.GatedContent
                && cost.specType != SpecType.RealMoney
                && game.IsHaveEnough(cost))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A zero delta returns before any lookup, so no model event is raised for it.
        /// </summary>
        public static void ModifyResourceCount(this HouseGame game, SpecType specType, IdleNum delta, TemplateObject[] fromObjs, AnalyticsSource src = AnalyticsSource.Unknown, string secondaryContext = null)
        {
            if (delta == 0) { return; }
            ResourceManager resourceManager = null;
            // The SpecType picks its owning ResourceManager by enum range: meta, festival event,
            // or merge event; anything else leaves resourceManager null and throws below.
            if (SpecType.InMetaResource < specType && specType < SpecType.InEventResource)
            {
                resourceManager = game.metaResourceManager;
            }
            else if (SpecType.InFestivalEventResource < specType && specType < SpecType.InFestivalEventResource2)
            {
                resourceManager = game.festivalManager.resourceManager;
            }
            else if (SpecType.InMergeResource < specType && specType < SpecType.InMergeEventResource)
            {
                resourceManager = game.mergeEventManager.resourceManager;
            }
            if (resourceManager != null)
            {
                // The before value is read before a missing entry is created, so a first grant
                // reports whatever GetResourceCount returns for an absent key.
                IdleNum resourceCountPre = game.GetResourceCount(specType);
                if (!resourceManager.resources.ContainsKey(specType))
                {
                    resourceManager.resources.Add(specType, IdleNum.zero);
                }
                resourceManager.resources[specType] += delta;
                // Balances never go negative: 30 plus a delta of -50 gives -20, which is stored as
                // 0.
                if (resourceManager.resources[specType] <= IdleNum.zero)
                {
                    resourceManager.resources[specType] = IdleNum.zero;
                }
                // The stored value is passed through RoundBelow1K after clamping and before the
                // after value is read for the event.
                resourceManager.resources[specType] = resourceManager.resources[specType].RoundBelow1K();
                IdleNum resourceCountPost = game.GetResourceCount(specType);
                // The event carries the requested delta, not the amount applied; in the example
                // above it reports before 30, after 0 and delta -50.
                game.OnModelEventResourceUpdated(EventDataPool.instance.GetModelEventResourceUpdatedData(specType,
                    resourceCountPre, resourceCountPost, delta, fromObjs, src, secondaryContext));
            }
            else
            {
                throw new UnityException("[HouseGameExt].ModifyResourceCount Unsupported type: " + specType);
            }
        }

        /// <summary>
        /// Optional decor here means any decor whose cost type is not Coin, including decor with no
        /// cost at all, since a null cost makes the comparison with Coin unequal.
        /// </summary>
        public static bool IsHaveOptionalDecorLeft(this HouseGame game)
        {
            House request = game.houseManager.GetHouse(HouseType.Request);
            if (request == null)
            {
                // Unlike IsCanHouseComplete, a missing request house is an error here, not a false
                // result.
                throw new UnityException("[HouseGameExt].IsHaveOptionalDecorLeft No request house!");
            }
            HouseTemplate houseTemplate = HouseTemplate.GetById(request.houseTemplateId);
            if (houseTemplate == null)
            {
                SkyDebug.Log("[HouseGameExt].IsHaveOptionalDecorLeft Failed to find HouseTemplate: " + request.houseTemplateId);
                throw new UnityException("[HouseGameExt].IsHaveOptionalDecorLeft Failed to find HouseTemplate (See Logs)");
            }
            foreach (var pair in houseTemplate.decorCount)
            {
                string houseDecorTemplateId = pair.key;
                int count = pair.value;
                // Coin-cost decor is skipped, so this only reports missing non-Coin pieces.
                if (HouseDecorTemplate.GetById(houseDecorTemplateId).cost?.specType != SpecType.Coin)
                {
                    if (request.CountHouseDecor(houseDecorTemplateId) < count)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A request house can be completed once every Coin-cost decor in its template reaches the
        /// required count; non-Coin decor is ignored. Example: the template wants 2 of Coin decor A
        /// and 1 of non-Coin decor B; with 2 A and no B the result is true.
        /// </summary>
        public static bool IsCanHouseComplete(this HouseGame game)
        {
            House request = game.houseManager.GetHouse(HouseType.Request);
            if (request == null)
            {
                // With no request house there is nothing to complete, so this returns false
                // instead of throwing.
                return false;
            }
            HouseTemplate houseTemplate = HouseTemplate.GetById(request.houseTemplateId);
            if (houseTemplate == null)
            {
                SkyDebug.Log("[HouseGameExt].IsCanHouseComplete Failed to find HouseTemplate: " + request.houseTemplateId);
                throw new UnityException("[HouseGameExt].IsCanHouseComplete Failed to find HouseTemplate (See Logs)");
            }
            foreach (var pair in houseTemplate.decorCount)
            {
                string houseDecorTemplateId = pair.key;
                int count = pair.value;
                if (HouseDecorTemplate.GetById(houseDecorTemplateId).cost?.specType == SpecType.Coin)
                {
                    if (request.CountHouseDecor(houseDecorTemplateId) < count)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Changes how many copies of a decor template the player owns and reports it; the event
        /// fires even when the count does not change.
        /// </summary>
        public static void ModifyHouseDecorOwnedCount(this HouseGame game, string houseDecorTemplateId, int delta)
        {
            int ownedPre = game.houseManager.GetHouseDecorOwnedCount(houseDecorTemplateId);
            game.houseManager.ModifyDecorOwnedCount(houseDecorTemplateId, delta);
            int ownedPost = game.houseManager.GetHouseDecorOwnedCount(houseDecorTemplateId);
            // The DecorOwned stat only grows: gains are added, losses are not subtracted. Going
            // from 1 to 3 adds 2; going from 3 to 1 adds nothing.
            if (ownedPost > ownedPre)
            {
                game.ModifyPlayerStatInt(PlayerStat.DecorOwned, ownedPost - ownedPre);
            }
            // Crossing from none owned to some owned marks the template unseen, so a fresh decor
            // shows as new; later grants of the same template do not reset the flag.
            if (ownedPost > 0 && ownedPre <= 0)
            {
                game.SetHouseDecorSeen(houseDecorTemplateId, false);
            }
            game.ModelEventHouseDecorOwnedCountChanged?.Invoke(EventDataPool.instance.GetModelEventHouseDecorOwnedCountChangedData
                (houseDecorTemplateId, ownedPre, ownedPost));
        }

        public static void ModifyHouseDecorUsedCount(this HouseGame game, string houseDecorTemplateId, int delta, HouseType houseType)
        {
            // Challenge houses keep their placements in a separate temporary count, so challenge
            // decor does not consume the permanent used count.
            bool isTemporary = houseType.category == HouseCategory.Challenge;
            int usedPre = game.houseManager.GetHouseDecorUsedCount(houseDecorTemplateId, isTemporary);
            game.houseManager.ModifyDecorUsedCount(houseDecorTemplateId, delta, isTemporary);
            int usedPost = game.houseManager.GetHouseDecorUsedCount(houseDecorTemplateId, isTemporary);
            game.ModelEventHouseDecorUsedCountChanged?.Invoke(EventDataPool.instance.GetModelEventHouseDecorUsedCountChanged
                (houseType, houseDecorTemplateId, usedPre, usedPost));
        }

        public static long CreateHouseDecorInstanceOnly(this HouseGame game, HouseType houseType, string houseDecorTemplateId, bool isPlayerOwned, bool isCanRemove, Vector2 pos, Vector2 scale, bool isPlayVfx)
        {
            House house = game.houseManager.GetHouse(houseType);
            // Resolves the house from its type and delegates; a missing house reaches the
            // exception in the overload below.
            return game.CreateHouseDecorInstanceOnly(house, houseDecorTemplateId, isPlayerOwned, isCanRemove, pos, scale, isPlayVfx);
        }

        public static long CreateHouseDecorInstanceOnly(this HouseGame game, House house, string houseDecorTemplateId, bool isPlayerOwned, bool isCanRemove, Vector2 pos, Vector2 scale, bool isPlayVfx)
        {
            // we don't see any issue, but better safe than sorry :)
            if (HouseDecorTemplate.GetById(houseDecorTemplateId) == null)
            {
                SkyDebug.LogWarning("[HoueGameExt].CreateHouseDecorInstanceOnly Failed to find: " + houseDecorTemplateId);
                // An unknown template id returns -1 as the instance id and creates nothing.
                return -1;
            }
            HouseManager houseManager = game.houseManager;
            // The shared instanceId counter is pre-incremented, so if it was 41 the new decor gets
            // 42 and the counter stays at 42 for the next one.
            var hd = new HouseDecor(++houseManager.instanceId, houseDecorTemplateId, pos, scale, isPlayerOwned, isCanRemove);
            if (house == null)
            {
                throw new UnityException("[HouseGameExt].CreateHouseDecorInstanceOnly Unsupported HouseType: " + house?.houseType);
            }
            house.AddHouseDecor(hd);
            // The event carries every field the view needs to build the decor, plus isPlayVfx,
            // which is not stored on the decor.
            game.ModelEventHouseDecorInstanceCreated?.Invoke(EventDataPool.instance.GetModelEventHouseDecorInstanceCreatedData
                (house.houseType, hd.instanceId, hd.templateId, hd.pos, hd.scale, hd.isPlayerOwned, hd.isCanRemove, isPlayVfx));
            return hd.instanceId;
        }

        /// <summary>
        /// Searches every house for a placed decor with the given instance id; the first match in
        /// GetAllHouses order wins.
        /// </summary>
        public static void FindHouseDecor(this HouseGame game, long houseDecorInstanceId, out HouseType houseType, out HouseDecor houseDecor)
        {
            houseDecor = null;
            // When nothing matches, houseDecor stays null and houseType keeps its default value,
            // so callers must test houseDecor.
            houseType = default;
            foreach (var house in game.houseManager.GetAllHouses())
            {
                // The inner break only leaves the innermost loop; this check and the one in the
                // middle loop stop the outer scans once a match is found.
                if (houseDecor != null) { break; }
                if (house == null) { continue; }
                if (house.decorsInUse == null) { continue; }
                foreach (var kvp in house.decorsInUse)
                {
                    // optimization
                    if (houseDecor != null) { break; }
                    var list = kvp.Value;
                    if (list != null)
                    {
                        foreach (var hd in list)
                        {
                            if (hd.instanceId == houseDecorInstanceId)
                            {
                                houseDecor = hd;
                                houseType = house.houseType;
                                break;
                            }
                        }
                    }
                }
            }
        }

        public static void RemoveHouseDecorInstanceOnly(this HouseGame game, long houseDecorInstanceId)
        {
            game.FindHouseDecor(houseDecorInstanceId, out HouseType houseType, out HouseDecor houseDecor);
            // An unknown instance id is ignored, with no exception and no event.
            if (houseDecor == null) { return; }
            HouseManager houseManager = game.houseManager;
            House house = houseManager.GetHouse(houseType);
            house.RemoveHouseDecor(houseDecorInstanceId);
            // The event is built from the decor object captured before removal, so it still
            // reports its template and flags.
            game.ModelEventHouseDecorInstanceRemoved?.Invoke(EventDataPool.instance.GetModelEventHouseDecorInstanceRemovedData(houseType,
                houseDecor.instanceId, houseDecor.templateId, houseDecor.isPlayerOwned, houseDecor.isCanRemove));
        }

        public static void CreateHouseDecorPreview(this HouseGame game, HouseType houseType, string houseDecorTemplateId, Vector2 pos, Vector2 scale)
        {
            // we don't see any issue, but better safe than sorry :)
            if (HouseDecorTemplate.GetById(houseDecorTemplateId) == null)
            {
                SkyDebug.LogWarning("[HoueGameExt].CreateHouseDecorPreview Failed to find: " + houseDecorTemplateId);
                return;
            }
            // A preview uses instance id 0 and is always player-owned and removable; it is stored
            // as the house's preview and not added to its placed decor.
            var hd = new HouseDecor(0, houseDecorTemplateId, pos, scale, true, true);
            House house = game.houseManager.GetHouse(houseType);
            if (house == null)
            {
                throw new UnityException("[HouseGameExt].CreateHouseDecorPreview Unsupported HouseType: " + house?.houseType);
            }
            house.SetHouseDecorPreview(hd);
            game.ModelEventHouseDecorPreviewCreated?.Invoke(EventDataPool.instance.GetModelEventHouseDecorPreviewCreatedData
                (house.houseType, hd.templateId, hd.pos, hd.scale));
        }

        public static void RemoveHouseDecorPreview(this HouseGame game, HouseType houseType)
        {
            House house = game.houseManager.GetHouse(houseType);
            // A missing house or an absent preview is a no-op.
            if (house == null) { return; }
            string houseDecorTemplateId = house.decorPreview?.templateId;
            // The event fires only when a preview with a non-empty template id was actually
            // cleared.
            if (!string.IsNullOrEmpty(houseDecorTemplateId))
            {
                house.SetHouseDecorPreview(null);
                game.ModelEventHouseDecorPreviewRemoved?.Invoke(EventDataPool.instance.GetModelEventHouseDecorPreviewRemovedData(houseType,
                    houseDecorTemplateId));
            }
        }

        public static void MoveHouseDecorInstance(this HouseGame game, long houseDecorInstanceId, Vector2 newPos)
        {
            game.FindHouseDecor(houseDecorInstanceId, out HouseType houseType, out HouseDecor houseDecor);
            // An unknown instance id is ignored; only the position changes, and the event reports
            // both the old and the new position.
            if (houseDecor == null) { return; }
            Vector2 preMovePos = houseDecor.pos;
            houseDecor.pos = newPos;
            game.ModelEventHouseDecorInstanceMoved?.Invoke(EventDataPool.instance.GetModelEventHouseDecorInstanceMovedData
                (houseType, houseDecorInstanceId, preMovePos, newPos));
        }

        /// <summary>
        /// Both the house and the decor must exist or this throws.
        /// </summary>
        public static void ModifyHouseDecorSorting(this HouseGame game, HouseType houseType, long decorInstanceId, SkySortLayerType sortLayer, int sortOrder)
        {
            House house = game.houseManager.GetHouse(houseType);
            if (house == null)
            {
                throw new UnityException($"[HouseGameExt].ModifyHouseDecorSorting House does not exist [{houseType}]!");
            }
            if (house.GetHouseDecor(decorInstanceId) == null)
            {
                throw new UnityException($"[HouseGameExt].ModifyHouseDecorSorting House decor does not exist in {houseType}: [{decorInstanceId}]!");
            }
            // Sorting is not stored on the model here; the layer and order reach listeners only
            // through this event.
            game.ModelEventHouseDecorSortingChanged?.Invoke(EventDataPool.instance.GetModelEventHouseDecorSortingChangedData(houseType,
                decorInstanceId, sortLayer, sortOrder));
        }

        /// <summary>
        /// Our house is unlocked once any house has been completed, or while a specific guide id is
        /// not in the completed list; a config check chooses which guide id is used.
        /// </summary>
        public static bool IsOurHouseUnlocked(this HouseGame game)
        {
            if(ConfigUtilExt.IsMay2025_Story())
            {
                return game.houseManager.completedHouseCount.Count > 0 || !game.guideManager.completedGuideIds.Contains("IntroCutScene");
            }
            else
            {
                return game.houseManager.completedHouseCount.Count > 0 || !game.guideManager.completedGuideIds.Contains("HouseIntroTutorial");
            }
        }

        /// <summary>
        /// For Our, counts room definitions across all house definitions; other categories count as
        /// 1. Example: houses with 3 and 2 rooms give 5.
        /// </summary>
        public static int GetTotalHouseCount(this HouseGame game, HouseCategory category)
        {
            if (category == HouseCategory.Our)
            {
                List<OurHouseDef> ourHouseDefs = OurHouseDef.GetAll();
                int count = 0;
                foreach (var houseDef in ourHouseDefs)
                {
                    if (houseDef?.roomDefs != null)
                    {
                        foreach (var roomDef in houseDef.roomDefs)
                        {
                            // A null entry ends the count for that house's room list, so rooms
                            // after it are not counted.
                            if (roomDef == null) { break; }
                            count++;
                        }
                    }
                }
                return count;
            }
            return 1;
        }

        /// <summary>
        /// Returns the main story chapter that unlocks an Our room, or 0 when none is found, and 0
        /// is met by the default story progress.
        /// </summary>
        public static int GetHouseUnlockAtMainChapter(this HouseGame game, HouseType houseType)
        {
            if (houseType.category == HouseCategory.Our)
            {
                OurHouseDef ourHouseDef = OurHouseDef.GetHouseDefByIndex(houseType.index);
                if (ourHouseDef.roomDefs != null)
                {
                    OurRoomDef roomDef = null;
                    foreach (var rDef in ourHouseDef.roomDefs)
                    {
                        if (rDef == null) { break; }
                        // The loop stops at the first room whose index is greater than
                        // houseType.index, keeping the last one before it. With rooms indexed 0, 3
                        // and 6 and an index of 4, room 3's chapter is used.
                        if (rDef.index <= houseType.index)
                        {
                            roomDef = rDef;
                        }
                        else
                        {
                            break;
                        }
                    }
                    if (roomDef != null)
                    {
                        return roomDef.mainChap;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Only Our and Challenge can report locked; every other category, including any value not
        /// listed, counts as unlocked.
        /// </summary>
        public static bool IsHouseCategoryUnlocked(this HouseGame game, HouseCategory houseCategory)
        {
            switch (houseCategory)
            {
                case HouseCategory.Our:
                {
                    if (!game.IsOurHouseUnlocked()) { return false; }
                    break;
                }
                case HouseCategory.Request:
                {
                    break;
                }
                case HouseCategory.Challenge:
                {
                    bool isUnlocked = game.IsChallengeHouseUnlocked();
                    return isUnlocked;
                }
                case HouseCategory.Festival:
                {
                    break;
                }
                case HouseCategory.Temporary:
                {
                    break;
                }
                case HouseCategory.Test:
                {
                    break;
                }
            }
            return true;
        }

        public static bool IsHouseUnlocked(this HouseGame game, HouseType houseType)
        {
            // Non-Our types use the room check, which treats them as unlocked once their category
            // is.
            if (houseType.category != HouseCategory.Our)
            {
                return game.IsRoomUnlocked(houseType);
            }
            if (!game.IsHouseCategoryUnlocked(houseType.category))
            {
                return false;
            }
            OurHouseDef ourHouseDef = OurHouseDef.GetHouseDefByIndex(houseType.index);
            if (ourHouseDef?.roomDefs != null)
            {
                // An Our house unlocks at its first room's chapter: with mainChap 3, a
                // MainStoryProgress of 2 gives false and 3 gives true.
                int mainChap = ourHouseDef.roomDefs[0].mainChap;
                return game.playerStatsManager.GetPlayerStat<int>(PlayerStat.MainStoryProgress, 0) >= mainChap;
            }
            return false;
        }

        public static bool IsRoomUnlocked(this HouseGame game, HouseType houseType)
        {
            if (!game.IsHouseCategoryUnlocked(houseType.category))
            {
                return false;
            }
            switch (houseType.category)
            {
                case HouseCategory.Our:
                {
                    // A room index with no definition counts as locked.
                    OurRoomDef def = OurRoomDef.GetRoomDefByIndex(houseType.index);
                    if (def != null)
                    {
                        int mainChap = game.GetHouseUnlockAtMainChapter(houseType);
                        return game.playerStatsManager.GetPlayerStat<int>(PlayerStat.MainStoryProgress, 0) >= mainChap;
                    }
                    return false;
                }
                default:
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Checks room unlock first, so a locked house is never reported as unseen.
        /// </summary>
        public static bool IsHouseUnlockedButUnseen(this HouseGame game, HouseType houseType)
        {
            if (game.IsRoomUnlocked(houseType))
            {
                House house = game.houseManager.GetHouse(houseType);
                if (house == null)
                {
                    // An unlocked house type with no House object is treated as an error, not as
                    // seen.
                    throw new UnityException($"[HouseGameExt].IsHouseUnlockedButUnseen House is null: {houseType}");
                }
                if (!house.isSeen)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A missing house is ignored.
        /// </summary>
        public static void SetHouseSeen(this HouseGame game, HouseType houseType)
        {
            House house = game.houseManager.GetHouse(houseType);
            if (house != null)
            {
                house.isSeen = true;
            }
        }

        /// <summary>
        /// Records the chosen skin in the festival skins manager and tells listeners; no unlock or
        /// ownership check is made here.
        /// </summary>
        public static void SetSkin(this BaseGame game, string unitId, string skinId)
        {
            game.festivalManager.skinsManager.SetSkin(unitId, skinId);
            game.ModelEventSkinChanged?.Invoke(EventDataPool.instance.GetModelEventSkinChangedData(unitId, skinId));
        }

        public static void UnlockSkin(this BaseGame game, string skinId)
        {
            SkinTemplate skinTemplate = SkinTemplate.GetById(skinId);
            // Pet skins return without any change or error, and this test runs before the null
            // check.
            if (skinTemplate is PetSkinTemplate petSkinTemplate)
            {
                return;
            }
            if (skinTemplate == null)
            {
                throw new UnityException("[HouseGameExt].UnlockAndSetSkin Could not find skin: " + skinId);
            }
            // Only Festival skins are applied, and they go on the skin's base unit.
            if (!(skinTemplate is FestivalSkinTemplate))
            {
                throw new UnityException("[HouseGameExt].UnlockAndSetSkin must be a Festival or Pet skin: " + skinId);
            }
            game.SetSkin(skinTemplate.baseUnitId, skinId);
        }

        /// <summary>
        /// All three must line up: an active challenge event, a challenge in it that is ready for
        /// entry, and a last aux challenge house manager whose id matches the event and whose
        /// isReady is set.
        /// </summary>
        public static bool IsHaveActiveChallenge(this HouseGame game)
        {
            HouseChallengeEventDef houseChallengeEventDef = HouseChallengeEventDef.GetCurActive();
            HouseChallengeDef houseChallengeDef = houseChallengeEventDef?.GetHouseChallengeDefReadyForEntry();
            if (houseChallengeEventDef != null && houseChallengeDef != null && game.auxChallengeHouseManagers != null)
            {
                var lastChallengeHouseManager = game.auxChallengeHouseManagers.LastOrDefault();
                if (lastChallengeHouseManager?.challengeId == houseChallengeEventDef.id)
                {
                    if (lastChallengeHouseManager?.isReady ?? false)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Gated on both the challenge unlock and IsHaveActiveChallenge, then on the current
        /// challenge house's status.
        /// </summary>
        public static bool IsCanEnterOrVoteChallenge(this HouseGame game)
        {
            if (!game.IsChallengeHouseUnlocked() || !game.IsHaveActiveChallenge())
            {
                return false;
            }
            bool isCanEnterOrVote = false;
            string challengeHouseId = HouseChallengeEventDef.GetCurActive()
                ?.GetHouseChallengeDefReadyForEntry()?.GetChallengeHouseId();
            ChallengeHouse challengeHouse = game.auxChallengeHouseManager.GetChallengeHouse(challengeHouseId);
            // A challenge house that cannot be found is treated as Locked, which allows entry.
            switch (challengeHouse?.status ?? ChallengeHouseStatus.Locked)
            {
                case ChallengeHouseStatus.InProgress:
                {
                    // A claim time still in the future means the house is being built, and voting
                    // is allowed during that time.
                    if (challengeHouse.GetReadyToClaimAt() > ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds())
                    {
                        // allow voting while in progress
                        isCanEnterOrVote = true;
                    }
                    break;
                }
                case ChallengeHouseStatus.Locked:
                {
                    isCanEnterOrVote = true;
                    break;
                }
                case ChallengeHouseStatus.Completed:
                {
                    isCanEnterOrVote = false;
                    break;
                }
            }
            if (!isCanEnterOrVote)
            {
                // When the status alone does not allow it, a next-vote time of 0 (a vote is
                // available now) or -1 (no matching challenge) still turns the alert on.
                if (game.GetChallengeHouseNextVoteAt() <= 0)
                {
                    isCanEnterOrVote = true;
                }
            }
            return isCanEnterOrVote;
        }

        /// <summary>
        /// True when the last aux challenge house manager belongs to the current active event;
        /// unlike IsHaveActiveChallenge, readiness is not checked.
        /// </summary>
        public static bool IsShowChallengeHouseVotePanel(this HouseGame game)
        {
            HouseChallengeEventDef houseChallengeEventDef = HouseChallengeEventDef.GetCurActive();
            if (houseChallengeEventDef == null)
            {
                return false;
            }
            var challengeHouseManagers = game.auxChallengeHouseManagers;
            if (challengeHouseManagers == null)
            {
                return false;
            }
            
            ChallengeHouseManager lastChallengeHouseManager = challengeHouseManagers.LastOrDefault();
            if (lastChallengeHouseManager == null)
            {
                return false;
            }

            if (houseChallengeEventDef.id != lastChallengeHouseManager.challengeId)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Calling this query can change state: it refills the votes when a day has passed since
        /// the last reset.
        /// </summary>
        public static int GetChallengeHouseNumVotesLeft(this HouseGame game)
        {
            HouseChallengeEventDef houseChallengeEventDef = HouseChallengeEventDef.GetCurActive();
            if (houseChallengeEventDef == null)
            {
                return 0;
            }
            var challengeHouseManagers = game.auxChallengeHouseManagers;
            if (challengeHouseManagers == null)
            {
                return 0;
            }
            
            ChallengeHouseManager lastChallengeHouseManager = challengeHouseManagers.LastOrDefault();
            if (lastChallengeHouseManager == null)
            {
                return 0;
            }

            if (houseChallengeEventDef.id != lastChallengeHouseManager.challengeId)
            {
                return 0;
            }
            
            // Example: if 90000 seconds have passed since lastVotesResetAt (more than 86400),
            // votes return to 5 and the reset time becomes startOfDayInLA, not the current time,
            // so the next refill lines up with that day boundary.
            if (ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds() - lastChallengeHouseManager.lastVotesResetAt >= 24 * 60 * 60)
            {
                lastChallengeHouseManager.lastVotesResetAt = ServerTimeSubManager.startOfDayInLA.ToUnixTimeSeconds();
                lastChallengeHouseManager.votesLeft = 5;
            }
            return lastChallengeHouseManager.votesLeft;
        }

        /// <summary>
        /// Returns -1 when no challenge matches, 0 when a vote can be cast now, and otherwise the
        /// Unix time in seconds when the next vote opens.
        /// </summary>
        public static long GetChallengeHouseNextVoteAt(this HouseGame game)
        {
            HouseChallengeEventDef houseChallengeEventDef = HouseChallengeEventDef.GetCurActive();
            if (houseChallengeEventDef == null)
            {
                return -1;
            }
            var challengeHouseManagers = game.auxChallengeHouseManagers;
            if (challengeHouseManagers == null)
            {
                return -1;
            }
            
            ChallengeHouseManager lastChallengeHouseManager = challengeHouseManagers.LastOrDefault();
            if (lastChallengeHouseManager == null)
            {
                return -1;
            }

            if (houseChallengeEventDef.id != lastChallengeHouseManager.challengeId)
            {
                return -1;
            }
            
            long challengeStartAt = houseChallengeEventDef.startAt;
            int houseChallengeEventDefIndex = HouseChallengeEventDef.GetHouseChallengeEventDefIndex(houseChallengeEventDef.id);
            // The challenge at index 0, or one whose index is not found, opens 12 hours after its
            // start; later challenges open at their start.
            if (houseChallengeEventDefIndex <= 0) // First Challenge Starts 12H later
            {
                challengeStartAt = houseChallengeEventDef.startAt + 12 * 60 * 60;
            }
            else
            {
                challengeStartAt = houseChallengeEventDef.startAt;
            }
            
            // This call can refill the votes first, so an expired window reports votes instead of
            // a wait time.
            int numVotesLeft = game.GetChallengeHouseNumVotesLeft();
            long voteLeftRefreshAt = 0;
            if (numVotesLeft > 0)
            {
                // With votes left, only the challenge start time limits voting.
                voteLeftRefreshAt = 0;
            }
            else
            {
                // 24H window
                voteLeftRefreshAt = lastChallengeHouseManager.lastVotesResetAt + AdminMessagingHelper.DaySeconds;
            }
            
            // Example: with a start of 1000 at index 0, the vote opens at 44200; with votes left
            // that is the result until the server time reaches 44200, after which 0 is returned.
            long voteNextAt = MathUtil.Max(challengeStartAt, voteLeftRefreshAt);
            if (voteNextAt <= ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds())
            {
                return 0;
            }
            else
            {
                return voteNextAt;
            }
        }
        
        /// <summary>
        /// Store alert for the merge event: an affordable special offer, a gated offer not opened
        /// for half a day, or affordable Merge house decor.
        /// </summary>
        public static bool IsHaveMergeStoreAlert(this HouseGame game)
        {
            bool canBuy = false;
            
            MergeEventController mergeEventController = MergeEventController.GetActiveMergeEventController(game);
            if (mergeEventController != null)
            {
                // special offer item purchable?
                SkySpecialOfferSetBase[] setBases = game.storeManager.skyStoreData?.mergeOutfitAndSpawnerSets;
                bool haveSpecialExclamationOffer = false;
                if (setBases != null)
                {
                    foreach (var set in setBases)
                    {
                        // Checked at the top of each set, so the scan ends with the set after the
                        // first gated or affordable offer.
                        if (haveSpecialExclamationOffer || canBuy) break;
                        foreach (var offer in set.offers)
                        {
                            // A maxPurchaseCount of 0 or less means unlimited, so only capped
                            // offers can be sold out.
                            if (offer.maxPurchaseCount > 0 && offer.boughtCount >= offer.maxPurchaseCount)
                            {
                                continue; // sold out
                            }
                            // A gated offer, by main or alternate cost, stops the scan before its
                            // affordability is checked.
                            if (offer.cost.specType == SpecType.GatedContent || 
                                (offer.altCost != null && offer.altCost.specType == SpecType.GatedContent))
                            {
                                haveSpecialExclamationOffer = true;
                                break;
                            }
                            if (offer.cost.specType != SpecType.RealMoney && game.IsHaveEnough(offer.cost))
                            {
                                canBuy = true;
                                break;
                            }
                        }
                    }
                    if (haveSpecialExclamationOffer)
                    {
                        long lastEventOverlayOpenAt = mergeEventController.GetLastEventOverlayOpenAt(game);
                        // A gated offer raises the alert only if at least half a day has passed
                        // since the event overlay was last opened.
                        if (ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds() - lastEventOverlayOpenAt >= AdminMessagingHelper.DaySeconds / 2)
                        {
                            canBuy = true;
                        }
                    }
                }
            }
            
            // house decor item purchable?
            if (!canBuy)
            {
                // Decor in the Merge house is checked whether or not a merge event is active.
                canBuy = game.IsHaveHouseDecorPurchasable(HouseType.Merge);
            }
            return canBuy;
        }

        public static void ModifyHousePetUsedCount(this HouseGame game, string petTemplateId, int delta, HouseType houseType)
        {
            // Pet usage is counted per house category, not per house, while the event still
            // reports the specific house type.
            int petUsedPre = game.houseManager.GetPetUsedCount(petTemplateId, houseType.category);
            game.houseManager.ModifyPetUsedCount(petTemplateId, delta, houseType.category);
            int petUsedPost = game.houseManager.GetPetUsedCount(petTemplateId, houseType.category);
            game.ModelEventHousePetUsedCountChanged?.Invoke(EventDataPool.instance.ModelEventHousePetUsedCountChanged(houseType, petTemplateId, petUsedPre, petUsedPost));
        }

        /// <summary>
        /// Same search pattern as FindHouseDecor over each house's units; null units are skipped,
        /// and houseUnit stays null when nothing matches.
        /// </summary>
        public static void FindHousePet(this HouseGame game, long housePetInstanceId, out HouseType houseType, out HouseUnit houseUnit)
        {
            houseUnit = null;
            houseType = default;
            foreach (var house in game.houseManager.GetAllHouses())
            {
                if (houseUnit != null) { break; }
                if (house == null) { continue; }
                if (house.houseUnits == null) { continue; }
                foreach (var unit in house.houseUnits)
                {
                    // optimization
                    if (houseUnit != null) { break; }
                    if (unit != null && unit.instanceId == housePetInstanceId)
                    {
                        houseUnit = unit;
                        houseType = house.houseType;
                        break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Removes the pet from the house where FindHousePet found it; an unknown id is ignored,
        /// and unlike decor removal no model event is raised.
        /// </summary>
        public static void RemoveHousePetInstanceOnly(this HouseGame game, long housePetInstanceId)
        {
            game.FindHousePet(housePetInstanceId, out HouseType houseType, out HouseUnit housePet);
            if (housePet == null) { return; }
            HouseManager houseManager = game.houseManager;
            House house = houseManager.GetHouse(houseType);
            house.RemoveHouseUnit(housePetInstanceId);
        }
    }
}
