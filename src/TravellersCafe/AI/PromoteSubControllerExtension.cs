/*
 * Tracks promote energy and the number of ad-driven auto promotes, and turns filled promote
 * progress into queued guests. Both budgets are plain values in the data store of the cafe
 * entrance decor slot and are refilled lazily. Each read first runs a refresh that counts the
 * whole refill periods since a stored timestamp, credits them, and moves the timestamp forward by
 * exactly those periods so leftover seconds carry over. Energy gains one point every REFILL_SEC
 * seconds up to the configured maximum, and ad auto promotes gain one every
 * ADS_AUTO_PROMOTE_REFILL_SEC seconds. Promote spends one energy for each manual promote that
 * queues a guest.
 */
using System;
using Miraren.TravellersCafe.Buff;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.AI
{
    public static class PromoteSubControllerExtension
    {
        /// <summary>
        /// One energy every 120 seconds; the same period also converts energy into time for the
        /// empty-energy countdown.
        /// </summary>
        private const int REFILL_SEC = 120;
        /// <summary>
        /// Refill periods after energy runs out before the promote reset countdown finishes: 20 ×
        /// 120 = 2400 seconds.
        /// </summary>
        private const int EMPTY_MIN_REFILL = 20;
        private const int ADS_AUTO_PROMOTE_REFILL_SEC = 7200;   //2 Hours
        /// <summary>
        /// Base gem cost of a paid auto promote, multiplied by the configured gem multiplier.
        /// </summary>
        private const int AUTO_PROMOTE_GEM_COST = 20;

        /// <summary>
        /// Read from config on every access, so a changed maximum applies at the next refresh.
        /// </summary>
        static int MaxEnergy
        {
            get
            {
                return ConfigUtil.GetMaxPromoteEnergy();
            }
        }

        /// <summary>
        /// A stored time 15 or more minutes ahead of server time is treated as now. The replacement
        /// is only returned, not written back.
        /// </summary>
        static DateTimeOffset GetLastEmptyEnergyAt(CoreGame game)
        {
            var lastEmptyEnergyAt = DateTimeOffset.FromUnixTimeSeconds(game.GetDecorSlot(CoreGameSettings.GetSettings().cafeEntranceDecorSlotId).GetDataStoreValue("PROMOTE_LAST_EMPTY_ENERGY_AT", 0L));
            if ((lastEmptyEnergyAt - ServerTimeSubManager.serverTimeUtc).TotalMinutes >= 15)
            {
                lastEmptyEnergyAt = ServerTimeSubManager.serverTimeUtc;
            }

            return lastEmptyEnergyAt;
        }

        static void SetLastEmptyEnergyAt(CoreGame game, DateTimeOffset emptyAt)
        {
            game.GetDecorSlot(CoreGameSettings.GetSettings().cafeEntranceDecorSlotId).SetDataStoreValue("PROMOTE_LAST_EMPTY_ENERGY_AT", emptyAt.ToUnixTimeSeconds());
        }

        /// <summary>
        /// Same 15-minute rule as the empty time. A value that was never stored reads as the Unix
        /// epoch, which RefreshEnergy treats as first start.
        /// </summary>
        static DateTimeOffset GetLastUsedEnergyAt(CoreGame game)
        {
            var lastUsedEnergyAt = DateTimeOffset.FromUnixTimeSeconds(game.GetDecorSlot(CoreGameSettings.GetSettings().cafeEntranceDecorSlotId).GetDataStoreValue("PROMOTE_LAST_USED_ENERGY_AT", 0L));
            if ((lastUsedEnergyAt - ServerTimeSubManager.serverTimeUtc).TotalMinutes >= 15)
            {
                lastUsedEnergyAt = ServerTimeSubManager.serverTimeUtc;
            }

            return lastUsedEnergyAt;
        }

        static void SetLastUsedEnergyAt(CoreGame game, DateTimeOffset lastUsedEnergyAt)
        {
            game.GetDecorSlot(CoreGameSettings.GetSettings().cafeEntranceDecorSlotId).SetDataStoreValue("PROMOTE_LAST_USED_ENERGY_AT", lastUsedEnergyAt.ToUnixTimeSeconds());
        }

        static int GetCachedEnergy(CoreGame game)
        {
            return game.GetDecorSlot(CoreGameSettings.GetSettings().cafeEntranceDecorSlotId).GetDataStoreValue("PROMOTE_CUR_ENERGY", 0);
        }

        static void SetCachedEnergy(CoreGame game, int energy)
        {
            game.GetDecorSlot(CoreGameSettings.GetSettings().cafeEntranceDecorSlotId).SetDataStoreValue("PROMOTE_CUR_ENERGY", energy);
        }

        /// <summary>
        /// Energy gained is the elapsed seconds since last used divided by 120, rounded down.
        /// Example: 300 seconds gives 2 points.
        /// </summary>
        static void RefreshEnergy(CoreGame game)
        {
            var lastUsedEnergyAt = GetLastUsedEnergyAt(game);
            var deltaAfterLastUsed = ServerTimeSubManager.serverTimeUtc - lastUsedEnergyAt;
            var regainEnergy = (int)(deltaAfterLastUsed.TotalSeconds / REFILL_SEC);

            var oldEnergy = GetCachedEnergy(game);
            // Energy above the maximum, such as the first-start grant, is left as it is: no
            // regeneration and no timestamp change until promotes bring it back to the maximum or
            // below.
            if(oldEnergy > GetMaxEnergy(game))
            {
                return; //do not do other pipe, compensation give gems over energy, do not return value
            }

            var curEnergy = Math.Min(MaxEnergy, oldEnergy + regainEnergy);


            // An epoch timestamp means nothing was stored yet, so energy is set to five times the
            // maximum and the clock starts now.
            if (lastUsedEnergyAt == DateTimeOffset.FromUnixTimeSeconds(0))
            {
                curEnergy = MaxEnergy * 5; //initial given at first start
                SetLastUsedEnergyAt(game, ServerTimeSubManager.serverTimeUtc);
            }
            else if (curEnergy == GetMaxEnergy(game))
            {
                // At full energy the clock is pinned to now, so no regeneration time builds up
                // while full.
                SetLastUsedEnergyAt(game, ServerTimeSubManager.serverTimeUtc);
            }
            else if (curEnergy != oldEnergy)
            {
                // Otherwise the timestamp moves forward 120 seconds per point gained, keeping the
                // partial period. Example: last used 300 seconds ago, old energy 3, max 10: energy
                // becomes 5 and last used moves 240 seconds forward to 60 seconds ago, so the next
                // point comes in 60 seconds.
                var energyDelta = curEnergy - oldEnergy;
                DateTimeOffset newLastEquipEnergyAt = lastUsedEnergyAt.AddSeconds(REFILL_SEC * energyDelta);
                SetLastUsedEnergyAt(game, newLastEquipEnergyAt);
            }

            SetCachedEnergy(game, curEnergy);
        }

        public static int GetCurEnergy(CoreGame game)
        {
            RefreshEnergy(game);
            return GetCachedEnergy(game);
        }

        public static int GetMaxEnergy(CoreGame game)
        {
            return MaxEnergy;
        }

        /// <summary>
        /// Returns -1 when full, otherwise the seconds until the next point, floored at 0.
        /// GetCurEnergy refreshes first, so the last-used time already excludes credited periods.
        /// </summary>
        public static int GetNextEnergySec(CoreGame game)
        {
            if (GetCurEnergy(game) >= GetMaxEnergy(game))
            {
                return -1;
            }

            var lastUsedEnergyAt = GetLastUsedEnergyAt(game);
            var deltaAfterLastUsed = ServerTimeSubManager.serverTimeUtc - lastUsedEnergyAt; 
            return Math.Max(0, REFILL_SEC - (int)deltaAfterLastUsed.TotalSeconds);
        }

        /// <summary>
        /// Return seconds till promote count reset, return -1 if already reset
        /// </summary>
        public static int GetSecTillPromoteReset(CoreGame game)
        {
            // Counts 2400 seconds from the moment energy hit zero. Returns -1 once that has
            // passed, including when no empty time was stored, since it then reads as the epoch.
            var lastEmptyEnergyAt = GetLastEmptyEnergyAt(game);
            var delta = ServerTimeSubManager.serverTimeUtc - lastEmptyEnergyAt;
            var refillEmptyResetTime = EMPTY_MIN_REFILL * REFILL_SEC;

            if (delta.TotalSeconds >= refillEmptyResetTime)
            {
                return -1;
            }

            return refillEmptyResetTime - (int)delta.TotalSeconds;
        }

        /// <summary>
        /// Half of max energy
        /// </summary>
        public static int GetAutoPromoteMaxBonusEnergy(CoreGame game)
        {
            // Integer half, so an odd maximum rounds down: max 5 gives 2, and a max of 0 or less
            // gives 0.
            var max = GetMaxEnergy(game);
            if(max <= 0)
            {
                return 0;
            }
            return max / 2;
        }


        /// <summary>
        /// Adds half the maximum energy, capped at the maximum, and moves the empty time earlier by
        /// 120 seconds per point actually added, which shortens the promote reset countdown. Does
        /// nothing when max is 0 or less or energy is already at or above max. Example: max 10,
        /// energy 7: bonus 5 is capped at 10, so 3 points are added and the empty time moves back
        /// 360 seconds.
        /// </summary>
        public static void OnPromoterUsed(CoreGame game)
        {
            var consumeCount = GetAutoPromoteMaxBonusEnergy(game);
            var max = GetMaxEnergy(game);
            if (max <= 0)
            {
                return;
            }

            var cur = GetCurEnergy(game);

            if (cur >= max)
            {
                return;
            }

            int before = cur + consumeCount;
            int after = Math.Min(MaxEnergy, before);
            int energyDelta = after - cur;
            var originalEmptyAt = GetLastEmptyEnergyAt(game);
            var simulatedEmptyAt = originalEmptyAt.AddSeconds(-1 * energyDelta * REFILL_SEC);

            SetLastEmptyEnergyAt(game, simulatedEmptyAt);
            SetCachedEnergy(game, after);
        }

        /// <summary>
        /// Adds curPromoteValue to the Promote resource, clamped to 0 through promoteMaxValue;
        /// below the maximum only the resource changes and no event fires. Example: max 100,
        /// current 90, value 15 clamps to 100, so the resource drops to 0 and a guest is queued.
        /// </summary>
        public static void Promote(GameLogicContext context, int curPromoteValue, bool isManual)
        {
            long before = context.game.GetResourceCount(SpecType.Promote);
            CoreGameSettings coreGameSettings = CoreGameSettings.GetSettings();
            long after = MathUtil.Clamp(before + curPromoteValue, 0L, (long)coreGameSettings.promoteMaxValue);

            if (after < coreGameSettings.promoteMaxValue)
            {
                context.game.ModifyResourceCount(SpecType.Promote, after - before);
                return;
            }

            context.game.ModifyResourceCount(SpecType.Promote, -1 * before);

            int numGuestsInQueueBeforePromote = context.ai.GetNumGuestsInQueue();
            context.ai.QueueGuest();
            // A guest counts as queued only if the queue grew. When QueueGuest adds nobody, the
            // resource is still emptied, but no energy or set count is spent.
            bool isResourcesFilledAndGuestQueued = (context.ai.GetNumGuestsInQueue() ) > numGuestsInQueueBeforePromote;

            // Energy and the usage set are charged only for manual promotes that queued a guest.
            if (isManual & isResourcesFilledAndGuestQueued)
            {
                //Energy UseEach?
                if (ConfigUtil.GetMaxPromoteEnergy() > 0)
                {
                    // Refreshes before reading so that energy earned since the last read is
                    // counted. Energy must be above zero here or this throws.
                    RefreshEnergy(context.game);

                    var curEnergy = GetCachedEnergy(context.game);
                    if (curEnergy <= 0)
                    {
                        throw new UnityEngine.UnityException("[PromoteSubController].Promote But Energy is 0");
                    }

                    //reset last used
                    if(curEnergy == MaxEnergy)
                    {
                        // Spending from exactly full starts the regeneration clock at this spend.
                        SetLastUsedEnergyAt(context.game, ServerTimeSubManager.serverTimeUtc);
                    }

                    curEnergy = Math.Max(0, curEnergy - 1);
                    SetCachedEnergy(context.game, curEnergy);
                    SkyDebug.Log("[PromoteSubControllerExtension].Promote Energy Left: " + curEnergy);

                    if (curEnergy <= 0)
                    {
                        // Recording the moment energy reached zero starts the
                        // GetSecTillPromoteReset countdown.
                        SetLastEmptyEnergyAt(context.game, ServerTimeSubManager.serverTimeUtc);
                    }
                }


                //UseSet check
                var lastUsedSetStartAt = CoreGameExtension.GetPromoteSetStartAt(context.game);
                var curTimeStamp = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
                var lastUsedSetCounts = CoreGameExtension.GetPromoteSetTimes(context.game);
                var coreGameSetting = CoreGameSettings.GetSettings();
                // A usage set lasts promoteResetSec seconds from its first promote. The first
                // promote after that starts a new set with a count of 1; otherwise the count grows
                // by one.
                if (curTimeStamp - lastUsedSetStartAt >= coreGameSetting.promoteResetSec)
                {
                    lastUsedSetStartAt = curTimeStamp; //reset set time
                    lastUsedSetCounts = 1; //reset use count
                }
                else
                {
                    lastUsedSetCounts++;
                }

                //Stats
                CoreGameExtension.SetPromoteSetStartAt(context.game, lastUsedSetStartAt);
                CoreGameExtension.SetPromoteSetTimes(context.game, lastUsedSetCounts);
            }

            // Fires for every promote that filled the resource, manual or not, and whether or not
            // a guest was queued.
            context.game.ModelEventGuestQueued?.Invoke(EventDataPool.instance.GetModelEventGuestQueuedData(isManual, isResourcesFilledAndGuestQueued));

            SkyDebug.Log("[CoreGameAI].OnViewPromoteClicked CreatedGuest PromoteValue: " + context.game.GetResourceCount(SpecType.Promote));
        }

        /// <summary>
        /// Check if can start new auto promote; return false if auto promote is running, and buff is on cd
        /// </summary>
        public static bool IsCanStartNewAutoPromote(CoreGame game)
        {
            SkyDebug.Log("[CoreGameAI].ViewEventStaffWatchAdToPromoteAIHandler");

            // Returns false when the staff manager has no promoter entry, while a watched-ad auto
            // promote still has seconds left, or while its cooldown end lies in the future.
            var promoteStaffData = game.staffManager.Get("PromoterStaffUnitData");
            if (promoteStaffData == null)
            {
                return false;
            }

            var promoterBuff = BuffLibrary.GetBuffById((UnitData.GetUnitById(promoteStaffData.staffId) as StaffUnitData).buffId) as BuffPromoter;

            //check if it is already running
            if (promoterBuff.GetWatchAdAutoPromoteSecLeft(promoteStaffData) > 0)
            {
                return false;
            }

            //Check if is in CD
            if (promoterBuff.GetWatchAdAutoPromoteCDUnix(promoteStaffData) > ServerTimeSubManager.serverTimeUtc)
            {
                return false;
            }

            return true;
        }

        public static LootData.Chest GetIAPAutoPromoteCost()
        {
            // Null means config hides the paid auto promote; otherwise returns the gem cost, so a
            // multiplier of 3 gives 60 gems.
            if (!ConfigUtil.IsShowIAPAutoPromote())
            {
                return null;
            }

            return LootData.Chest.ChestGems(ConfigUtil.GetPromoteGemMul() * AUTO_PROMOTE_GEM_COST);
        }

        public static int GetMaxAdsAutoPromoteCount(CoreGame game)
        {
            // A config max of 0 or less means ad auto promote is off, and it is returned without
            // the AutoPromoteMax perk bonus; otherwise the rounded perk value is added.
            var maxAds = ConfigUtil.GetMaxAdsAutoPromote();
            if (maxAds <= 0)
            {
                return maxAds;
            }

            maxAds += game.CountPerkValue(SpecType.AutoPromoteMax).RoundToInt();

            return maxAds;
        }

        static int GetCachedAdsAutoPromoteCount(CoreGame game)
        {
            // With nothing stored, the count defaults to the current maximum, so the player starts
            // with a full set.
            return game.GetDecorSlot(CoreGameSettings.GetSettings().cafeEntranceDecorSlotId).GetDataStoreValue("ADS_AUTO_PROMOTE_COUNT", GetMaxAdsAutoPromoteCount(game));
        }

        static void SetCachedAdsAutoPromoteCount(CoreGame game, int count)
        {
            game.GetDecorSlot(CoreGameSettings.GetSettings().cafeEntranceDecorSlotId).SetDataStoreValue("ADS_AUTO_PROMOTE_COUNT", count);
        }

        static void SetCachedMaxAdsAutoPromoteCount(CoreGame game, int count)
        {
            game.GetDecorSlot(CoreGameSettings.GetSettings().cafeEntranceDecorSlotId).SetDataStoreValue("MAX_ADS_AUTO_PROMOTE", count);
        }

        /// <summary>
        /// The maximum seen at the last refresh; RefreshAdsAutoPromote compares it with the current
        /// maximum to credit increases.
        /// </summary>
        static int GetCachedMaxAdsAutoPromoteCount(CoreGame game)
        {
            return game.GetDecorSlot(CoreGameSettings.GetSettings().cafeEntranceDecorSlotId).GetDataStoreValue("MAX_ADS_AUTO_PROMOTE", 0);
        }

        static long GetLastUsedAdsAutoPromoteAt(CoreGame game)
        {
            return game.GetDecorSlot(CoreGameSettings.GetSettings().cafeEntranceDecorSlotId).GetDataStoreValue("ADS_AUTO_PROMOTE_LAST_USED", 0L);
        }

        static void SetLastUsedAdsAutoPromoteAt(CoreGame game, long lastUsedAt)
        {
            game.GetDecorSlot(CoreGameSettings.GetSettings().cafeEntranceDecorSlotId).SetDataStoreValue("ADS_AUTO_PROMOTE_LAST_USED", lastUsedAt);
        }

        public static int GetAdsAutoPromoteCount(CoreGame game)
        {
            RefreshAdsAutoPromote(game);
            return GetCachedAdsAutoPromoteCount(game);
        }

        /// <summary>
        /// Spends one ad auto promote and does nothing when the max is 0 or less. Spending from
        /// full starts the refill clock now; below full the clock is already running, so it is left
        /// alone.
        /// </summary>
        public static void OnAdsAutoPromote(CoreGame game)
        {
            var max = GetMaxAdsAutoPromoteCount(game);
            if (max <= 0)
            {
                return;
            }

            var cur = GetAdsAutoPromoteCount(game);
            if (cur == max)
            {
                SetLastUsedAdsAutoPromoteAt(game, ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds());
            }

            var next = Math.Max(0, cur - 1);
            SetCachedAdsAutoPromoteCount(game, next);
        }

        /// <summary>
        /// Seconds until the next refill: 7200 minus the time since last used, floored at 0. While
        /// the count is full the refresh leaves the timestamp alone, so this can read 0.
        /// </summary>
        public static int GetSecTillNextAdsAutoPromote(CoreGame game)
        {
            RefreshAdsAutoPromote(game);

            var lastUsedAt = GetLastUsedAdsAutoPromoteAt(game);
            var curTimeStamp = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();

            int timeSec = (int)(ADS_AUTO_PROMOTE_REFILL_SEC - (curTimeStamp - lastUsedAt));
            if (timeSec < 0)
            {
                return 0;
            }

            return timeSec;
        }

        /// <summary>
        /// When the count is at or above the current maximum, only the maximum is recorded. A count
        /// left above a lowered maximum is not cut down here.
        /// </summary>
        static void RefreshAdsAutoPromote(CoreGame game)
        {
            var curConfigMax = GetMaxAdsAutoPromoteCount(game);

            var cachedAdsAutoPromoteCount = GetCachedAdsAutoPromoteCount(game);
            if (cachedAdsAutoPromoteCount >= curConfigMax)
            {
                SetCachedMaxAdsAutoPromoteCount(game, curConfigMax);
                return;
            }

            // Whole refill periods since last use are credited, and the timestamp moves forward by
            // exactly those periods so the remainder carries over. Example: count 1, max 3, last
            // used 18000 seconds ago: 2 periods give a count of 3, and the timestamp moves 14400
            // seconds forward to 3600 seconds ago.
            var lastCachedLastUsed = GetLastUsedAdsAutoPromoteAt(game);
            var curTimeStamp = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();

            //Calc regain point from passed hours
            var regenPoint = (curTimeStamp - lastCachedLastUsed) / ADS_AUTO_PROMOTE_REFILL_SEC;
            var curCount = cachedAdsAutoPromoteCount + (int)regenPoint;

            //refresh reached cd; move to next refill cycle reached cycle
            lastCachedLastUsed += regenPoint * ADS_AUTO_PROMOTE_REFILL_SEC;

            //lasCachedLastused time has to less than curTimeStamp
            if (lastCachedLastUsed > curTimeStamp)
            {
                lastCachedLastUsed = curTimeStamp;
            }

            //check config max change
            int calcHackedValue = curConfigMax - GetCachedMaxAdsAutoPromoteCount(game);
            // If the maximum grew since the last refresh, the growth is added to the count;
            // recorded 3 and now 5 adds 2. The final cap then keeps the count at or below the
            // current maximum.
            if (calcHackedValue > 0)
            {
                curCount += calcHackedValue;
            }

            //Final protection
            if (curCount > curConfigMax)
            {
                curCount = curConfigMax;
            }

            //Storage logic
            SetCachedMaxAdsAutoPromoteCount(game, curConfigMax);
            // Recording the current maximum along with the count means the next refresh credits
            // only later increases.
            SetCachedAdsAutoPromoteCount(game, curCount);
            SetLastUsedAdsAutoPromoteAt(game, lastCachedLastUsed);
        }
    }
}
