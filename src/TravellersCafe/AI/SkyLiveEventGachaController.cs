/*
 * Runs a live-event gacha. It decides when the event notification should alert, opens the gacha
 * overlay while holding an AI pause lock, and on purchase turns each random-drop reward into
 * single gacha rolls. Each roll first asks the subclass for an override keyed by the lifetime roll
 * count. Otherwise it draws skin or decor from fixed-set loot tables, and splits the result into a
 * 5-shard reward plus an optional bonus remainder. Decor eligibility and shard caps count owned
 * shards plus shards already granted earlier in the same purchase, so successive rolls see each
 * other. Skin and decor lists are built lazily from abstract factories and cached in fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FixMath.NET;
using I2.Loc;
using Miraren;
using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;
using Miraren.Util;
using Chest = LootData.Chest;

namespace Miraren.TravellersCafe.AI{
    public abstract partial class SkyLiveEventGachaController : SkyLiveEventController
    {
        /// <summary>
        /// Decor ids grouped by tier; rolls read tiers 1 to 3. Null until first needed, then filled
        /// once from CreateGachaDecorIdListByTier and reused.
        /// </summary>
        Dictionary<int, List<string>> decorIdListByTier = null;
        /// <summary>
        /// Skin ids offered by the gacha. Null until first needed, then filled once from
        /// CreateGachaSkinIds and reused.
        /// </summary>
        List<string> skinIds = null;

        public abstract SkyAssetPrefab GetChestOpenIcon();
        public abstract SkyAssetPrefab GetOverlayPrefab();
        /// <summary>
        /// Returns a chest to grant in place of a random roll, or null to roll normally.
        /// lifetimeCount is the number of rolls already made for this event type, so the first roll
        /// sees 0.
        /// </summary>
        protected abstract Chest GetGachaRollOverride(CoreGame game, int lifetimeCount);
        protected abstract List<string> CreateGachaSkinIds();
        protected abstract Dictionary<int, List<string>> CreateGachaDecorIdListByTier();
        /// <summary>
        /// Number of rolls in a multi-roll; subclasses may override the default of 10.
        /// </summary>
        public virtual int GetMultiRollTimes() { return 10; }
        public virtual StringParamLoc GetRollActionString()
        {
            return new StringParamLoc(ScriptLocalization.LiveEvent_GachaPlanes.RollAction);
        }
        public override void OnNotificationClickedAIHandler(GameLogicContext context, LiveEventSeasonData seasonData)
        {
            // Opening from the notification always uses normal mode, not last-chance mode.
            OpenGachaOverlay(context, seasonData, false);
        }
        public override bool IsShowNotificationAlert(CoreGame game, CoreGameView gameView, LiveEventSeasonData seasonData)
        {
            // alert shows the badge at once; alertIgnoreSeenTime only shows it if the overlay has
            // not been seen recently.
            var alert = false;
            var alertIgnoreSeenTime = false;

            var eventStore = seasonData?.eventStore;
            if (eventStore != null)
            {
                foreach (var offerRow in eventStore.offerRows)
                {
                    // Stops the outer loop once the inner loop has set alert.
                    if(alert)
                        break;
                    
                    foreach (var offer in offerRow.offers)
                    {
                        // check for one unlocked and buyable row this should will most likely enable alert
                        if (offer.maxPurchaseCount > 0 && offer.boughtCount >= offer.maxPurchaseCount)
                            continue;
                        // An offer counts only if the player can pay either its cost or its
                        // alternative cost.
                        if (!game.IsHaveEnough(offer.cost) && (offer.altCost == null || !game.IsHaveEnough(offer.altCost)))
                            continue;
                        // A single random drop only sets the weak flag. Any other affordable offer
                        // alerts immediately and ends the scan.
                        if (offer.buy[0].specType == SpecType.RANDOM_DROP && offer.buy[0].dropCount <= 1)
                        {
                            alertIgnoreSeenTime = true;
                        }
                        else
                        {
                            alert = true;
                            break;
                        }
                    }
                }
            }

            // The event offer set is scanned only when the store gave no immediate alert, and it
            // can only set the weak flag.
            if (!alert)
            {
                // check event offers
                eventStore = seasonData?.eventOfferSet;
                if (eventStore != null)
                {
                    foreach (var offerRow in eventStore.offerRows)
                    {
                        foreach (var offer in offerRow.offers)
                        {
                            if (offer.maxPurchaseCount > 0 && offer.boughtCount >= offer.maxPurchaseCount)
                                continue;
                            // Gem-priced offers set the flag whether or not they are affordable.
                            // Currency offers set it only when affordable, and other cost types
                            // never set it.
                            if (offer.cost.specType == SpecType.GEM || (offer.altCost != null && offer.altCost.specType == SpecType.GEM))
                            {
                                alertIgnoreSeenTime = true;
                            }
                            else if(offer.cost.specType == SpecType.CURRENCY && game.IsHaveEnough(offer.cost))
                            {
                                alertIgnoreSeenTime = true;
                            }
                        }
                    }
                }
            }

            if (!alert && alertIgnoreSeenTime)
            {
                // The weak flag becomes an alert only once the time since the overlay was last
                // seen reaches SECS_IN_12_HOURS, measured in server Unix seconds.
                long unixOverlaySeenAt = GetEventOverlayLastSeenAt(game);
                long elapsed = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds() - unixOverlaySeenAt;
                if (elapsed >= SECS_IN_12_HOURS)
                {
                    alert = true;
                }
            }

            return alert;
        }

        public override IEnumerator OnLastChanceHandler(GameLogicContext context, LiveEventSeasonData seasonData)
        {
            // The coroutine yields each frame until the overlay closes, so the last-chance flow
            // waits for the player.
            var overlay = OpenGachaOverlay(context, seasonData, isLastChance: true);
            while (overlay?.isOpen == true)
                yield return null;
        }

        protected LiveEventGachaOverlay OpenGachaOverlay(GameLogicContext context, LiveEventSeasonData seasonData, bool isLastChance)
        {
            var overlayPrefab = GetOverlayPrefab();
            var overlay = UIOverlayController.instance.CreateOverlay<LiveEventGachaOverlay>(overlayPrefab);
            overlay.Initialize(context.game, context.view, seasonData, isLastChance);
            // The one-time close callback releases the pause lock taken below, under the same key,
            // so each open is balanced by exactly one release.
            overlay.AppendOnCloseOneTimeCallback(() =>
            {
                context.ai.DecPauseLock("SkyLiveEventGachaController");
                OnEventOverlayClose(context.game);
            });
            // The AI is paused before the overlay opens and stays paused until the close callback
            // runs.
            context.ai.IncPauseLock("SkyLiveEventGachaController");
            overlay.Open();
            OnEventOverlayOpen(context.game);
            return overlay;
        }

        /// <summary>
        /// Builds a one-shard chest for every cached skin id, then for every decor id across all
        /// tiers, in the dictionary's enumeration order. An id listed in two tiers appears twice.
        /// </summary>
        public List<Chest> GetAllPossibleLoots(CoreGame game)
        {
            var allPossibleLoots = new List<Chest>();

            // first gather the skins.
            if (skinIds == null)
            {
                skinIds = CreateGachaSkinIds();
            }
            foreach (var skinId in skinIds)
            {
                allPossibleLoots.Add(Chest.ChestSkinShard(skinId, 1));
            }

            // next gather by decor id.
            if (decorIdListByTier == null)
            {
                decorIdListByTier = CreateGachaDecorIdListByTier();
            }
            foreach (var kvp in decorIdListByTier)
            {
                var list = kvp.Value;
                foreach (var decorId in list)
                {
                    allPossibleLoots.Add(Chest.ChestDecorShard(decorId, 1));
                }
            }

            return allPossibleLoots;
        }

        protected override void OnPurchaseGetLoot(CoreGame game, string offerId, out Chest[] rewards, out Chest[] bonusRewards)
        {
            // The base class fills rewards; the code below rewrites both arrays.
            base.OnPurchaseGetLoot(game, offerId, out rewards, out bonusRewards);

            var regularLoots = new List<Chest>();
            var bonusLoots = new List<Chest>();

            // Keeps the two lists index-aligned: a non-random reward gets a null bonus entry in
            // the same position.
            for(var i = 0; i < rewards.Length; ++i)
            {
                if (rewards[i].specType != SpecType.RANDOM_DROP)
                {
                    // if this is a fixed or some other reward, leave it be
                    regularLoots.Add(rewards[i]);
                    bonusLoots.Add(null);
                }
                else
                {
                    // otherwise, this is a pack of gacha rolls
                    var rolls = rewards[i].dropCount.RoundToInt();
                    // dropCount is rounded to the number of rolls, so a 10-drop pack adds 10
                    // reward and bonus entries. A count of zero or less adds none.
                    for (var j = 0; j < rolls; ++j)
                    {
                        // The lists passed in already hold earlier rolls from this purchase, so
                        // decor eligibility and caps include those shards.
                        RollGachaOnce(game, regularLoots, bonusLoots, out Chest reward, out Chest bonusReward);
                        regularLoots.Add(reward);
                        bonusLoots.Add(bonusReward);
                    }
                }
            }

            rewards = regularLoots.ToArray();
            bonusRewards = bonusLoots.ToArray();
        }

        public virtual void RollGachaOnce(CoreGame game, List<Chest> curLoots, List<Chest> curBonusLoots, out Chest reward, out Chest bonusReward)
        {
            // The count is read before it is incremented, so the override sees how many rolls came
            // before this one.
            var overrideReward = GetGachaRollOverride(game, GetLifetimeGachaRollCountForThisEvent(game));
            if (overrideReward != null)
            {
                IncLifetimeGachaRollCountForThisEvent(game);

                reward = new Chest(overrideReward);
                // An override of 12 is split into a reward of 5 and a bonus of 7. A count of 5 or
                // less stays whole with no bonus.
                if (reward.dropCount > 5)
                {
                    bonusReward = new Chest(overrideReward);
                    bonusReward.dropCount = reward.dropCount - 5;
                    reward.dropCount = 5;

                }
                else
                {
                    bonusReward = null;
                }

                return;
            }

            // Category table holding 14 decor ('d') and 6 skin ('s') entries, drawn through the
            // live event manager with the game's random source.
            var lootTable = new FixedSetLootTable("LiveEventGachaCategory", FixedSetLootTable.GetRepeatedChar('d', 14),
                FixedSetLootTable.GetRepeatedChar('s', 6), 1);
            // Each tier is narrowed to decors the player can still gain shards for, counting owned
            // shards and pending loot.
            var tier1 = GetGachaDecorIdsByTier(1);
            var eligibleDecorIdsT1 = FilterForEligibleDecorIds(tier1, game, curLoots, curBonusLoots);
            // second get the tier 2 decors.
            var tier2 = GetGachaDecorIdsByTier(2);
            var eligibleDecorIdsT2 = FilterForEligibleDecorIds(tier2, game, curLoots, curBonusLoots);
            // third get the tier 3 decors.
            var tier3 = GetGachaDecorIdsByTier(3);
            var eligibleDecorIdsT3 = FilterForEligibleDecorIds(tier3, game, curLoots, curBonusLoots);

            // we need to roll for the upcoming chest type, and it needs to be re-rolled if we have no available decors.
            var eligibleForDecorRoll = (eligibleDecorIdsT1.Count + eligibleDecorIdsT2.Count + eligibleDecorIdsT3.Count) > 0;

            // Skins are the fallback if all 100 draws return decor while no decor is eligible.
            var chestType = 's'; // Skins

            for (var i = 0; i < 100; ++i)
            {
                var nextType = lootTable.GetNextType(game.liveEventManager, game.Random);
                // re-roll a decor result when no decor is eligible
                if (nextType != 'd' || eligibleForDecorRoll)
                {
                    chestType = nextType;
                    break;
                }
            }
            
            reward = null;
            bonusReward = null;
            switch (chestType)
            {
                case 'd':
                    {
                        // WE HAVE A DECOR!
                        RollForDecor(game, curLoots, curBonusLoots, eligibleDecorIdsT1, eligibleDecorIdsT2, eligibleDecorIdsT3, out reward, out bonusReward);
                    }
                    break;
                case 's':
                    {
                        // Built lazily here as well, since GetAllPossibleLoots may not have run
                        // yet.
                        if (skinIds == null)
                        {
                            skinIds = CreateGachaSkinIds();
                        }
                        RollForSkin(game, skinIds, out reward, out bonusReward);
                    }
                    break;
            }

            // Every call increments the counter once. The override path increments before building
            // its reward; this path increments after the roll.
            IncLifetimeGachaRollCountForThisEvent(game);
        }

        private bool IsDecorEligibleForGacha(string decorId, CoreGame game, List<Chest> curLoots, List<Chest> bonusLoots)
        {
            // A decor that is already fully unlocked can't be offered again.
            if (game.IsDecorUnlocked(decorId))
                return false; // fully unlocked this decor, we're not eligible.

            var decorData = DecorData.GetDecorById(decorId);
            var decorSlotId = DecorSlotData.GetDecorSlotIdByDecorId(decorId);
            var decorSlot = game.GetDecorSlot(decorSlotId);
            // The decor's slot must exist and already have a player decor unlocked before shards
            // for this decor are offered.
            if (decorSlot == null || !decorSlot.IsHasPlayerDecorUnlocked())
            {
                return false;
            }

            // check how many of this decorId we have already from decor shards.
            int curUnlockPercentage = game.CountDecorShards(decorId);
            // loot first
            foreach (var loot in curLoots)
            {
                // Adds shards for this decor granted earlier in the same purchase.
                if (loot.specType == SpecType.DECOR_SHARD && loot.dropType == decorId)
                {
                    curUnlockPercentage += loot.dropCount.RoundToInt();
                }
            }

            // and additional bonus loot
            if (bonusLoots != null)
            {
                foreach (var loot in bonusLoots)
                {
                    // The null check is needed because bonus lists hold null placeholders for
                    // rewards without a bonus.
                    if (loot != null && loot.specType == SpecType.DECOR_SHARD && loot.dropType == decorId)
                    {
                        curUnlockPercentage += loot.dropCount.RoundToInt();
                    }
                }
            }

            // and figure out the total shard count required for the unlock.
            var totalUnlockCost = decorData.GetDecorShardCost(game);

            // Example: owning 30 shards with 5 + 5 pending gives 40. Against a cost of 40, that is
            // 40 ≥ 40, so the decor is ineligible.
            if (curUnlockPercentage >= totalUnlockCost)
            {
                // we've fully unlocked this decor in BOTH purchases and shards. we're not eligible.
                return false;
            }
            return true;
        }

        private List<string> FilterForEligibleDecorIds(List<string> decorIds, CoreGame game, List<Chest> curLoots, List<Chest> bonusLoots)
        {
            // Keeps the tier list's order and drops ineligible ids.
            var eligibleDecors = new List<string>();
            for (var i = 0; i < decorIds.Count; ++i)
            {
                if (IsDecorEligibleForGacha(decorIds[i], game, curLoots, bonusLoots))
                {
                    eligibleDecors.Add(decorIds[i]);
                }
            }

            return eligibleDecors;
        }

        private List<string> GetGachaDecorIdsByTier(int tier)
        {
            if (decorIdListByTier == null)
            {
                decorIdListByTier = CreateGachaDecorIdListByTier();
            }
            // A tier missing from the dictionary yields null.
            return decorIdListByTier.ContainsKey(tier) ? decorIdListByTier[tier] : null;
        }

        private void RollForSkin(CoreGame game, List<string> skinIds, out Chest reward, out Chest bonusReward)
        {
            // Picks a skin uniformly at random from the list.
            var skinId = skinIds[game.Random.Range(0, skinIds.Count)];
            // roll for the loot

            Fix64 chance = Fix64Util.Range(game.Random, Fix64.Zero, Fix64.One);

            // First get the loot quantity
            var dropCount = 0;
            // With chance drawn from 0 to 1: up to 0.8 gives 5 shards, up to 0.975 gives 10
            // (17.5%), and the remaining 2.5% gives 20.
            if (chance <= Fix64Util.Percent(80))
            {
                dropCount = 5;
            }
            else if (chance <= (Fix64)975L / (Fix64)1000L)
            {
                dropCount = 10;
            }
            else
            {
                dropCount = 20;
            }

            // The base reward is always 5 shards and any excess goes to the bonus: 10 gives a
            // bonus of 5, and 20 gives a bonus of 15.
            reward = Chest.ChestSkinShard(skinId, 5);
            bonusReward = null;
            if (dropCount > 5)
            {
                bonusReward = Chest.ChestSkinShard(skinId, dropCount - 5);
            }
        }

        private void RollForDecor(CoreGame game, List<Chest> curLoots, List<Chest> bonusLoots, List<string> eligibleDecorIdsT1, List<string> eligibleDecorIdsT2, List<string> eligibleDecorIdsT3, out Chest reward, out Chest bonusReward)
        {
            // Now roll for which tier type we're going to get.
            var tierTable = new FixedSetLootTable("SkyLiveEventGachaDecorTier", FixedSetLootTable.GetRepeatedChar('1', 12),
                new []{ '2', '2', '2', '2', '2', '2', '3', '3' }, 1);
            // The tier table holds 12 '1', 6 '2' and 2 '3' entries. Draws landing on an empty tier
            // are re-rolled up to 100 times, and tier 1 is kept if none succeeds.
            var chestTier = '1';
            for (var i = 0; i < 100; ++i)
            {
                var nextType = tierTable.GetNextType(game.liveEventManager, game.Random);
                if (nextType == '1' && eligibleDecorIdsT1.Count <= 0)
                {
                    // re-roll, tier 1 is empty
                }
                else if (nextType == '2' && eligibleDecorIdsT2.Count <= 0)
                {
                    // re-roll, tier 2 is empty;
                }
                else if (nextType == '3' && eligibleDecorIdsT3.Count <= 0)
                {
                    // re-roll, tier 3 is empty
                }
                else
                {
                    chestTier = nextType;
                    break;
                }
            }

            // now select a decor given the tier
            List<string> useEligibleDecorListRandom = eligibleDecorIdsT1;
            // Maps the rolled tier to its eligible list for the pick below.
            switch (chestTier)
            {
                case '1':
                    useEligibleDecorListRandom = eligibleDecorIdsT1;
                    break;
                case '2':
                    useEligibleDecorListRandom = eligibleDecorIdsT2;
                    break;
                case '3':
                    useEligibleDecorListRandom = eligibleDecorIdsT3;
                    break;
            }

            // get the highest tier group
            char useRandomOrCheapest = 'r'; // Random
            // '9' means no tier is eligible. The checks run from T3 down to T1, so the
            // lowest-numbered non-empty tier wins: with T1 empty and T2 non-empty, the result is
            // '2'.
            char highestTier = '9';
            if (eligibleDecorIdsT3.Count > 0)
            {
                highestTier = '3';
            }
            if (eligibleDecorIdsT2.Count > 0)
            {
                highestTier = '2';
            }
            if (eligibleDecorIdsT1.Count > 0)
            {
                highestTier = '1';
            }
            // Only when the rolled tier is the lowest-numbered non-empty tier, a second table (13
            // 'c', 7 'r') may pick the cheapest decor. Any other tier always picks at random.
            if (highestTier == chestTier)
            {
                var cheapestOrRandomTable = new FixedSetLootTable("SkyLiveEventGachaCheapestDecor",
                    FixedSetLootTable.GetRepeatedChar('c', 13), FixedSetLootTable.GetRepeatedChar('r', 7), 1);
                useRandomOrCheapest = cheapestOrRandomTable.GetNextType(game.liveEventManager, game.Random);
            }
            
            string useDecor = null;
            if (useRandomOrCheapest == 'r') // Random
            {
                useDecor = useEligibleDecorListRandom[game.Random.Range(0, useEligibleDecorListRandom.Count)];
            }
            else
            {
                // Picks the lowest positive shard cost; decors costing 0 are skipped, and on a tie
                // the first one listed wins.
                var minCost = int.MaxValue;
                foreach (var decorId in useEligibleDecorListRandom)
                {
                    var decorCost = DecorData.GetDecorById(decorId).GetDecorShardCost(game);
                    if (decorCost > 0 && decorCost < minCost)
                    {
                        minCost = decorCost;
                        useDecor = decorId;
                    }
                }
            }
            
            // now that we've picked our decor, we need to figure out a drop count. drop counts come in three flavors:
            //   r (random): 5
            //   m (medium): 10
            //   h (high): 20
            var dropTable = new FixedSetLootTable("SkyLiveEventGachaDropCountDecor", FixedSetLootTable.GetRepeatedChar('r', 32),
                new []{ 'm', 'm', 'm', 'm', 'm', 'm', 'm', 'h' }, 1);
            // The drop-size table holds 32 'r' (5 shards), 7 'm' (10) and 1 'h' (20) entries.
            var dropRngType = dropTable.GetNextType(game.liveEventManager, game.Random);
            var dropPackCount = 1;
            switch (dropRngType)
            {
                case 'r': // Random
                    dropPackCount = 5;
                    break;
                case 'm': // Medium
                    dropPackCount = 10;
                    break;
                case 'h': // High
                    dropPackCount = 20;
                    break;
            }

            // total shard count
            var decorShardCount = game.CountDecorShards(useDecor);
            
            // loot first
            foreach (var loot in curLoots)
            {
                // Tallies owned plus pending shards for the chosen decor, the same way the
                // eligibility check does.
                if (loot.specType == SpecType.DECOR_SHARD && loot.dropType == useDecor)
                {
                    decorShardCount += loot.dropCount.RoundToInt();
                }
            }

            // and additional bonus loot
            if (bonusLoots != null)
            {
                foreach (var loot in bonusLoots)
                {
                    if (loot != null && loot.specType == SpecType.DECOR_SHARD && loot.dropType == useDecor)
                    {
                        decorShardCount += loot.dropCount.RoundToInt();
                    }
                }
            }

            var maxDecorShardCount = DecorData.GetDecorById(useDecor).GetDecorShardCost(game);

            // if we'd exceed, cap us to the cost
            if (decorShardCount + dropPackCount > maxDecorShardCount)
            {
                // Caps the pack at the shards still needed: owning 35 of a 40-shard cost turns a
                // 10-pack into 5.
                dropPackCount = maxDecorShardCount - decorShardCount;
            }

            // The base reward is fixed at 5 shards, and only the excess above 5 becomes the bonus.
            // A pack of 20 gives a bonus of 15; a pack of 5 or less gives no bonus.
            reward = Chest.ChestDecorShard(useDecor, 5);
            bonusReward = null;
            dropPackCount -= 5;
            if (dropPackCount > 0)
            {
                bonusReward = Chest.ChestDecorShard(useDecor, dropPackCount);
            }
        }

        #region Lifetime Counts
        protected int GetLifetimeGachaRollCountForThisEvent(CoreGame game)
        {
            // The counter is stored in the data store of the cafe entrance decor slot, with a key
            // that includes the event type so each event type counts separately.
            var playerHouse = game.GetDecorSlot(CoreGameSettings.GetSettings().cafeEntranceDecorSlotId);
            var statName = $"LiveEventGacha.{GetEventType()}";

            // Returns 0 until the first roll is recorded.
            return playerHouse.GetDataStoreValue(statName, 0);
        }
        protected void IncLifetimeGachaRollCountForThisEvent(CoreGame game)
        {
            // Read-modify-write: reads the current count through the getter and stores it plus one
            // under the same key.
            var curLifetimeCount = GetLifetimeGachaRollCountForThisEvent(game);
            var playerHouse = game.GetDecorSlot(CoreGameSettings.GetSettings().cafeEntranceDecorSlotId);
            var statName = $"LiveEventGacha.{GetEventType()}";
            playerHouse.SetDataStoreValue(statName, curLifetimeCount + 1);
        }
        #endregion // Lifetime Counts
    }
}
