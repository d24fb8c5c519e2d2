/*
 * Tracks a daily login streak for the garden on LA calendar days: each new day advances the
 * streak, restarts it at day 1, or leaves a break pending that the player can repair with gems or
 * a held charge, or start over from day 1. OnFirstUpdate clamps a far-future saved open date,
 * rebroadcasts the saved state and resolves any rollover. The four-per-second tick and the resume
 * handler then run the rollover again once the stored next-day boundary has passed, or on resume.
 * State lives on the game's dailyStreakManager, and advances, restarts and repairs go through
 * SetDailyStreakState, which raises ModelEventDailyStreakChanged. A per-week list of day marks
 * records Mark, Missed and Repaired days, and the streak day maps to a gold profit percent through
 * one of two band curves chosen by config.
 */
using Miraren;
using Miraren.Analytics;
using Miraren.AdorableGarden.Buff;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Util.Config;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Stateless helpers; the sub controller only holds the init flag, the next boundary time and
    /// popup flags, while the persisted streak data sits on the manager.
    /// </summary>
    public static class DailyStreakGardenAISubControllerExt
    {
        /// <summary>
        /// Flat gem price for one repair, wrapped as a gem LootChest by GetRepairCost.
        /// </summary>
        private const int REPAIR_PRICE_GEMS = 50;
        /// <summary>
        /// Cap on held repair charges; TryGrantRepairCharge stops granting at this count.
        /// </summary>
        public const int MAX_REPAIR_CHARGES = 2;
        /// <summary>
        /// A charge is granted when the days-without-break counter is a multiple of this value,
        /// e.g. on its 3rd, 6th and 9th consecutive day.
        /// </summary>
        private const int CHARGE_GRANT_EVERY_N_STREAK_DAYS = 3;

        // Upper bound for the gold profit percent.
        public const int MAX_GOLD_PROFIT_PCT = 10000;
        // Day bound for the streak curve.
        public const int MAX_CURVE_DAY = int.MaxValue;

        /// <summary>
        /// One inclusive day range of a curve: each streak day inside fromDay..toDay adds
        /// multIncrement percentage points to the gold profit.
        /// </summary>
        private readonly struct CurveBand
        {
            public readonly int fromDay;
            public readonly int toDay;
            public readonly int multIncrement;
            public CurveBand(int fromDay, int toDay, int multIncrement)
            {
                this.fromDay = fromDay;
                this.toDay = toDay;
                this.multIncrement = multIncrement;
            }
        }

        // Fast curve.
        private static readonly CurveBand[] FAST_CURVE_BANDS = new[]
        {
            new CurveBand( 2,  2, 20),
            new CurveBand( 3, 10, 10),
            new CurveBand(11, 20,  5),
            new CurveBand(21, 30,  2),
            new CurveBand(31, MAX_CURVE_DAY, 1),
        };

        // Slow curve.
        private static readonly CurveBand[] SLOW_CURVE_BANDS = new[]
        {
            new CurveBand( 2, 15, 3),
            new CurveBand(16, 60, 2),
            new CurveBand(61, MAX_CURVE_DAY, 1),
        };
        /// <summary>
        /// Fixed day length used for all day-start arithmetic, although an LA day can last 23 or 25
        /// hours around DST changes; the rollover rounds gaps to absorb that.
        /// </summary>
        private const long SEC_PER_DAY = 86400;

        public static void OnFirstUpdate(DailyStreakGardenAISubController subController, LogicContext context)
        {
            var aiContext = context as GardenLogicContext;
            if (aiContext == null)
            {
                return;
            }

            // Must run before the rollover: a saved open date more than a day in the future would
            // make ResolveDayRollOver return "same day" on every call, and the streak would stay
            // frozen.
            CorrectTimeShift(subController, context);

            // Broadcasts the saved state first, so listeners start from it before any change the
            // rollover raises.
            ReplaySavedState(aiContext.Game);
            ResolveDayRollOver(subController, aiContext);

            RefreshBuff(aiContext);
            // Set last so the tick and resume handlers skip work until the first full pass has
            // run.
            subController.isInit = true;
        }

        private static void CorrectTimeShift(
            DailyStreakGardenAISubController subController,
            LogicContext context)
        {
            var manager = context.game.dailyStreakManager;
            if (manager == null)
            {
                return;
            }
            long todayStart = GetTodayDayStart();
            // Only a lead of more than one day is clamped to today. A value up to one day ahead is
            // left alone, and the rollover treats it as the current day.
            if (manager.lastOpenDayStart - todayStart > SEC_PER_DAY)
            {
                manager.lastOpenDayStart = todayStart;
            }
        }

        // Runs every 250 ms.
        public static void OnUpdateFourFPS(
            DailyStreakGardenAISubController subController,
            LogicContext context,
            float deltaTime)
        {
            if (!subController.isInit)
            {
                return;
            }
            var aiContext = context as GardenLogicContext;
            if (aiContext == null)
            {
                return;
            }

            // Cheap gate for the 250 ms tick: nextDayBoundaryUtcSec is refreshed by every rollover
            // call, so the full resolve runs about once per day.
            if (Miraren.ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds() < subController.nextDayBoundaryUtcSec)
            {
                return;
            }

            if (ResolveDayRollOver(subController, aiContext))
            {
                RefreshBuff(aiContext);
            }
        }

        public static void OnApplicationResume(
            DailyStreakGardenAISubController subController,
            LogicContext context)
        {
            if (!subController.isInit)
            {
                return;
            }
            var aiContext = context as GardenLogicContext;
            if (aiContext == null)
            {
                return;
            }

            // No boundary check here, since a resume can cross any number of midnights while ticks
            // were paused.
            if (ResolveDayRollOver(subController, aiContext))
            {
                RefreshBuff(aiContext);
            }
        }

        public static bool IsStreakUnlocked(
            BaseGame game)
        {
            // The streak needs the config flag and at least one garden click or one garden
            // destroyed by the shark; either stat above 0 unlocks it.
            if (!ConfigUtilExt.IsSeptember2026DailyStreak())
            {
                return false;
            }
            var NUM_GARDEN_CLICKS_STAT = PlayerStat.NumGardenClicks;
            var NUM_GARDENS_DESTROYED_BY_SHARK_STAT = PlayerStat.NumGardensDestroyedByShark;
            int numClicks = game.playerStatsManager.GetPlayerStat<int>(NUM_GARDEN_CLICKS_STAT, 0);
            int numDestroyed = game.playerStatsManager.GetPlayerStat<int>(NUM_GARDENS_DESTROYED_BY_SHARK_STAT, 0);

            if (numClicks > 0 || numDestroyed > 0)
            {
                return true;
            }
            return false;
        }

        // day = 1 → 0.
        public static int GetGoldProfitPct(int streakDay)
        {
            // Day 1 and below, including 0 and negatives, give no bonus.
            if (streakDay <= 1)
            {
                return 0;
            }

            // The active scope's curve
            var bands = ConfigUtilExt.IsSeptember2026DailyStreakSlow() ? SLOW_CURVE_BANDS : FAST_CURVE_BANDS;

            // MAX_CURVE_DAY is int.MaxValue, so this cap never lowers an int input; the last band
            // already runs to it.
            int day = streakDay > MAX_CURVE_DAY ? MAX_CURVE_DAY : streakDay;  // Cap day.
            int pct = 0;  // Can be in hundreds+
            // Walks the bands in order and sums the days covered so far. Fast curve, day 5: band
            // 2..2 gives 1×20, band 3..10 gives 3×10, band 11 stops the loop, so the result is 50.
            // Slow curve, day 5: 4×3 = 12.
            for (int i = 0; i < bands.Length; i++)
            {
                if (day < bands[i].fromDay)
                {
                    break;
                }
                // A band the day has passed counts in full. Fast curve, day 31: 20 + 8×10 + 10×5 +
                // 10×2 + 1×1 = 171.
                int daysInBand = day <= bands[i].toDay ? day - bands[i].fromDay + 1 : bands[i].toDay - bands[i].fromDay + 1;  // mult is segment-length × increment.
                pct += daysInBand * bands[i].multIncrement;
            }

            // The cap is independent of the scope.
            return pct <= MAX_GOLD_PROFIT_PCT ? pct : MAX_GOLD_PROFIT_PCT;
        }

        public static double GetPaymentMul(int streakDay)
        {
            // Percent to multiplier: 50 gives 1.5, and 0 gives 1.0.
            return 1.0 + GetGoldProfitPct(streakDay) / 100.0;
        }

        // Start of the current day in LA time, as Unix seconds.
        public static long GetTodayDayStart()
        {
            // Both this and the tick's server time are Unix seconds, so they compare directly with
            // nextDayBoundaryUtcSec.
            return Miraren.ServerTimeSubManager.startOfDayInLA.ToUnixTimeSeconds();
        }

        // Mon-start, on the same clock as GetTodayDayStart.
        public static long GetWeekStartDayStart()
        {
            var dayOfWeek = (int)Miraren.ServerTimeSubManager.startOfDayInLA.DayOfWeek;  // Days since Monday: (DayOfWeek + 6) % 7, so Mon=0 .. Sun=6.
            // Wednesday (DayOfWeek 3) goes back 2 days; Sunday (0) goes back 6 days to the
            // previous Monday.
            return GetTodayDayStart() - ((dayOfWeek + 6) % 7) * SEC_PER_DAY;
        }

        // Called from the three update handlers.
        // Returns true when the streak state changed.
        public static bool ResolveDayRollOver(DailyStreakGardenAISubController subController, GardenLogicContext context)
        {
            var manager = context.Game.dailyStreakManager;
            if (manager == null)
            {
                return false;
            }
            long todayStart = GetTodayDayStart();
            long lastOpenDayStart = manager.lastOpenDayStart;
            long weekStart = GetWeekStartDayStart();

            // Always refreshed.
            if (subController != null)
            {
                // Refreshed before any early return, so the tick gate moves past today's midnight
                // even when nothing changes.
                subController.nextDayBoundaryUtcSec = todayStart + SEC_PER_DAY;
            }

            // Then prune outside [weekStart, todayStart] — the whole list every time, not per day-advance, because resume jumps skip midnights.
            PruneMarkHistory(manager, weekStart, todayStart);
            // A saved open date on or after today's start means the day was already handled.
            if (lastOpenDayStart >= todayStart)
            {
                // Same day, or the clock moved backwards.
                return false;
            }

            // A non-positive open date means no open was ever recorded.
            if (lastOpenDayStart <= 0)
            {
                // First open: start at day 1.
                SetDayMark(context.Game, todayStart, DailyStreakDayMark.Mark);
                SetDailyStreakState(context.Game, 1, todayStart);
                if (subController != null)
                {
                    subController.isAdvancePopupPending = true;
                }
                return true;
            }

            // The gap is rounded to whole days by adding half a day before dividing. A 23-hour DST
            // day gives (82800 + 43200) / 86400 = 1, and a 25-hour day gives (90000 + 43200) /
            // 86400 = 1, so both count as the next day.
            long daysMissed = (todayStart - lastOpenDayStart + SEC_PER_DAY / 2) / SEC_PER_DAY;
            if (daysMissed == 1)
            {
                manager.daysWithoutBreak++;  // One calendar day later — streak++.
            }
            else
            {
                // Any gap other than one day resets the days-without-break counter, which drives
                // charge grants.
                manager.daysWithoutBreak = 0;
            }

            // One calendar day later: advance.
            if (daysMissed == 1)
            {
                int advancedStreakDay = manager.curStreakDay + 1;
                SkyAnalyticsSubManager.LogCustomEvent("DailyStreakAdvance", new KeyValuePair<string, object>(
                    "day", advancedStreakDay));
                SetDayMark(context.Game, todayStart, DailyStreakDayMark.Mark);
                // Passed the counter after its increment, so it is at least 1 here. For example,
                // going from 2 to 3 grants a charge if fewer than 2 are held.
                TryGrantRepairCharge(manager, manager.daysWithoutBreak);
                // Writes the new day and today's start, which makes the next call on the same day
                // return false at the same-day check.
                SetDailyStreakState(context.Game, advancedStreakDay, todayStart);
                if (subController != null)
                {
                    subController.isAdvancePopupPending = true;
                }
                return true;
            }

            // A gap of 2+ calendar days is a break.
            // A break on an initial day 1 (curStreakDay <= 1) never gets a break popup — restart as day 1.
            if (manager.curStreakDay <= 1)
            {
                // Restart path: the streak had nothing to lose, so it resets to day 1 on today
                // without leaving a break pending.
                SetDayMark(context.Game, todayStart, DailyStreakDayMark.Mark);
                SetDailyStreakState(context.Game, 1, todayStart);
                if (subController != null)
                {
                    subController.isAdvancePopupPending = true;
                }
                return true;
            }

            // A gap of 2+ days on an already-built streak = a break. Mark every skipped day since weekStart as Missed.
            for (long d = lastOpenDayStart + SEC_PER_DAY; d < todayStart; d += SEC_PER_DAY)
            {
                if (d >= weekStart)
                {
                    SetDayMark(context.Game, d, DailyStreakDayMark.Missed);
                }
            }
            // Returns true so callers refresh the buff, which drops to 0 while the break is
            // pending.
            return true;
        }

        // Drops marks outside [weekStart, todayStart].
        private static void PruneMarkHistory(DailyStreakManager manager, long weekStart, long todayStart)
        {
            if (manager == null || manager.markHistory == null)
            {
                return;
            }
            // Keeps only this week up to today. If today is Thursday, entries from last Sunday or
            // any future day are removed.
            for (int i = manager.markHistory.Count - 1; i >= 0; i--)  // Iterate backward so RemoveAt can never skip/OOB.
            {
                long d = manager.markHistory[i].dayStart;
                if (d < weekStart || d > todayStart)
                {
                    manager.markHistory.RemoveAt(i);
                }
            }
        }

        // Called on an advance only; grants a charge every N days without a break, up to the cap.
        private static void TryGrantRepairCharge(
            DailyStreakManager manager,
            int advancedStreakDay)
        {
            if (manager == null)
            {
                return;
            }
            // Example: counts 3 and 6 pass this check, while 4 and 5 return without a grant.
            if (advancedStreakDay % CHARGE_GRANT_EVERY_N_STREAK_DAYS != 0)
            {
                return;
            }
            if (manager.repairCharges >= MAX_REPAIR_CHARGES)
            {
                return;
            }
            manager.repairCharges++;
        }

        public static int GetBrokenFromStreakDay(DailyStreakManager manager)
        {
            if (manager == null || manager.lastOpenDayStart <= 0 || manager.curStreakDay <= 0)
            {
                return 0;
            }
            // Opened yesterday or today means no gap of two or more days. For example, an open
            // date two day-starts back is below today minus one day, so the break is reported.
            if (manager.lastOpenDayStart >= GetTodayDayStart() - SEC_PER_DAY)
            {
                return 0;  // Opened yesterday or today: no break.
            }
            // A streak at day 1 just restarts at day 1, so there is nothing to repair.
            if (manager.curStreakDay <= 1)
            {
                return 0;
            }
            // The returned value is the streak day lost, not the day after it; callers treat any
            // positive value as "break pending".
            return manager.curStreakDay;
        }

        public static bool IsBreakPending(BaseGame game)
        {
            return game != null && GetBrokenFromStreakDay(game.dailyStreakManager) > 0;
        }

        // 0 while broken, else the curve value for the current day.
        public static int GetCurrentGoldProfitPct(DailyStreakManager manager)
        {
            if (manager == null)
            {
                return 0;
            }
            // A pending break zeroes the bonus even though curStreakDay still holds the old value.
            if (GetBrokenFromStreakDay(manager) > 0)
            {
                return 0;
            }
            return GetGoldProfitPct(manager.curStreakDay);
        }

        // Upserts (dayStart, mark) into the list. Future dayStart is a no-op.
        public static void SetDayMark(
            GardenGame game,
            long dayStart,
            DailyStreakDayMark mark)
        {
            var manager = game?.dailyStreakManager;
            if (manager == null)
            {
                return;
            }
            // A future day is never written, so ShiftSaveBack and the weekly prune deal only with
            // past or current days.
            if (dayStart > GetTodayDayStart())
            {
                return;  // Never write the future.
            }
            List<DailyStreakHistoryEntry> list = manager.markHistory;
            // Linear upsert, so each dayStart appears at most once in the list.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].dayStart == dayStart)
                {
                    // Once a day is Repaired, a later rollover marking it Missed cannot undo the
                    // repair. Repaired can still be rewritten as Repaired.
                    if (list[i].mark == DailyStreakDayMark.Repaired
                        && mark != DailyStreakDayMark.Repaired)
                    {
                        return;  // Repaired is pinned against any other mark.
                    }
                    list[i] = new DailyStreakHistoryEntry(dayStart, mark);
                    return;
                }
            }
            list.Add(new DailyStreakHistoryEntry(dayStart, mark));
        }

        public static DailyStreakDayMark GetDayMark(DailyStreakManager manager,
            long dayStart)
        {
            if (manager == null || manager.markHistory == null)
            {
                // Days with no entry, including ones pruned as outside this week, read as
                // Untouched.
                return DailyStreakDayMark.Untouched;
            }
            List<DailyStreakHistoryEntry> list = manager.markHistory;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].dayStart == dayStart)
                {
                    return list[i].mark;
                }
            }
            return DailyStreakDayMark.Untouched;
        }

        public static void ShiftSaveBack(DailyStreakManager manager, long shiftDays)
        {
            // Non-positive shifts are ignored, so this can only move the save into the past.
            if (manager == null || manager.markHistory == null || shiftDays <= 0)
            {
                return;
            }
            long delta = shiftDays * SEC_PER_DAY;
            List<DailyStreakHistoryEntry> list = manager.markHistory;
            for (int i = 0; i < list.Count; i++)
            {
                // Moves every mark and the open date back by the same amount. A shift of 1 on a
                // save opened today makes the next rollover see a one-day gap and advance.
                // curStreakDay is not touched, and no event is raised.
                list[i] = new DailyStreakHistoryEntry(list[i].dayStart - delta, list[i].mark);
            }
            manager.lastOpenDayStart -= delta;
        }

        public static int GetQuotedRepairPriceGems(
            BaseGame game)
        {
            // One flat price.
            return REPAIR_PRICE_GEMS;
        }

        public static LootChest GetRepairCost(
            BaseGame game)
        {
            return LootChest.ChestGems(GetQuotedRepairPriceGems(game));
        }

        // The affordability gate for the repair quote.
        public static bool IsCanAffordRepair(
            GardenLogicContext context)
        {
            // Uses the same cost object as RepairWithGems, so the gate and the debit cannot
            // disagree on price.
            return context.Game.IsHaveEnough(GetRepairCost(context.Game));
        }

        // Gems → debit first, then the shared repair.
        // No state changes when the repair is declined.
        public static bool RepairWithGems(
            DailyStreakGardenAISubController subController,
            GardenLogicContext context)
        {
            var manager = context.Game.dailyStreakManager;
            // Refuses unless a break is pending; the repair relies on curStreakDay and the old
            // open date that a break leaves in place.
            if (manager == null || GetBrokenFromStreakDay(manager) <= 0)
            {
                Debug.LogWarning("[DailyStreakGardenAISubControllerExt].Repair"
                    + " no break is pending");
                return false;
            }
            LootChest cost = GetRepairCost(context.Game);
            if (!context.Game.IsHaveEnough(cost))
            {
                Debug.LogWarning("[DailyStreakGardenAISubControllerExt].Repair"
                    + " not enough gems: " + cost.dropCount.ToValuesString());
                return false;  // No debit, no history write.
            }
            // Debits before applying, and only after the affordability check above.
            context.Game.ConsumeCost(cost, AnalyticsSource.DailyStreakRepair, null);
            ApplyRepair(subController, context, manager);
            SkyAnalyticsSubManager.LogCustomEvent("DailyStreakRepair", new KeyValuePair<string, object>(
                "result", "gems"));
            return true;
        }

        // Uses a held repair charge; never debits gems.
        public static bool RepairWithCharge(
            DailyStreakGardenAISubController subController,
            GardenLogicContext context)
        {
            var manager = context.Game.dailyStreakManager;
            if (manager == null || GetBrokenFromStreakDay(manager) <= 0)
            {
                Debug.LogWarning("[DailyStreakGardenAISubControllerExt].RepairWithCharge"
                    + " no break is pending");
                return false;
            }
            // A charge is used only when a break is pending and at least one is held; the count
            // never goes below 0.
            if (manager.repairCharges <= 0)
            {
                Debug.LogWarning("[DailyStreakGardenAISubControllerExt].RepairWithCharge"
                    + " no repair charges held");
                return false;
            }
            manager.repairCharges--;
            ApplyRepair(subController, context, manager);
            SkyAnalyticsSubManager.LogCustomEvent("DailyStreakRepair", new KeyValuePair<string, object>(
                "result", "free"));
            return true;
        }

        private static void ApplyRepair(
            DailyStreakGardenAISubController subController,
            GardenLogicContext context,
            DailyStreakManager manager)
        {
            long lastOpenDayStart = manager.lastOpenDayStart;
            long todayStart = GetTodayDayStart();
            // The streak resumes as if today were the next day after the break. A break from day 7
            // becomes day 8.
            int brokenFrom_plus_1 = manager.curStreakDay + 1;

            // Every skipped day is marked Repaired.
            // Replay — every day strictly between the logout day and today, >= weekStart.
            long weekStart = GetWeekStartDayStart();
            // Replays from the day after the last open, clamped to this week's Monday. Opened
            // Monday, repaired Thursday: Tuesday and Wednesday become Repaired, overwriting
            // Missed, and Thursday becomes Mark.
            long replayStart = lastOpenDayStart + SEC_PER_DAY;
            if (replayStart < weekStart)
            {
                replayStart = weekStart;
            }
            for (long d = replayStart; d < todayStart; d += SEC_PER_DAY)
            {
                SetDayMark(context.Game, d, DailyStreakDayMark.Repaired);
            }
            SetDayMark(context.Game, todayStart, DailyStreakDayMark.Mark);  // Today's day: Mark.
            // Moving lastOpenDayStart to today clears the break, so the event reports the new
            // nonzero gold percent.
            SetDailyStreakState(context.Game, brokenFrom_plus_1, todayStart);  // Route the advance through the normal persist + event path.
            if (subController != null)
            {
                // Clears the flag so a later break can show its popup again in this session.
                subController.isBreakPopupShownThisSession = false;
            }
        }

        // curStreakDay=1, lastOpenDayStart=today; ONE SetDailyStreakState pass.
        public static void StartOver(DailyStreakGardenAISubController subController,
            GardenLogicContext context)
        {
            DailyStreakManager manager = context.Game.dailyStreakManager;
            int brokenFrom = GetBrokenFromStreakDay(manager);  // = curStreakDay
            if (manager == null || brokenFrom <= 0)
            {
                return;
            }
            // The old percent is passed explicitly. Otherwise SetDailyStreakState would read 0,
            // because a pending break zeroes the current percent. A break from day 7 reports the
            // day-8 curve value as the percent lost.
            int old_pct = GetGoldProfitPct(brokenFrom + 1);  // Profit the streak would have reached
            long todayStart = GetTodayDayStart();
            SetDayMark(context.Game, todayStart, DailyStreakDayMark.Mark);  // Day 1 IS today: visibly started.
            SetDailyStreakState(context.Game, 1, todayStart, true, old_pct);
            SkyAnalyticsSubManager.LogCustomEvent("DailyStreakRepair", new KeyValuePair<string, object>(
                "result", "skip"));
            if (subController != null)
            {
                subController.isBreakPopupShownThisSession = false;
            }
        }

        // Every streak change funnels through this broadcast.
        public static void SetDailyStreakState(
            GardenGame game,
            int newStreakDay,
            long newLastOpenDayStart)
        {
            // -1 is never read, since the flag is false and the old percent is then taken from the
            // manager.
            SetDailyStreakState(game, newStreakDay, newLastOpenDayStart, false, -1);
        }

        public static void SetDailyStreakState(
            GardenGame game,
            int newStreakDay,
            long newLastOpenDayStart,
            bool hasExplicitOldGoldProfitPct,
            int explicitOldGoldProfitPct)
        {
            DailyStreakManager manager = game.dailyStreakManager;
            if (manager == null)
            {
                return;
            }
            int old_streakDay = manager.curStreakDay;
            long old_lastOpenDayStart = manager.lastOpenDayStart;
            // A write with the same day and the same open date raises no event.
            if (old_streakDay == newStreakDay
                && old_lastOpenDayStart == newLastOpenDayStart)
            {
                return;
            }
            // The old percent is read before the fields change; afterwards it would reflect the
            // new state.
            int old_goldProfitPct = hasExplicitOldGoldProfitPct
                ? explicitOldGoldProfitPct
                : GetCurrentGoldProfitPct(manager);
            manager.curStreakDay = newStreakDay;
            manager.lastOpenDayStart = newLastOpenDayStart;
            int new_goldProfitPct = GetCurrentGoldProfitPct(manager);
            // Recomputed after the update. It is 0 whenever the new open date is today, as on
            // every call in this file that passes todayStart.
            int brokenFrom_plus_1 = GetBrokenFromStreakDay(manager);
            game.ModelEventDailyStreakChanged?.Invoke(EventDataPool.instance
                .GetModelEventDailyStreakChangedData(
                    old_streakDay, newStreakDay,
                    old_goldProfitPct, new_goldProfitPct, brokenFrom_plus_1));
        }

        private static void ReplaySavedState(GardenGame game)
        {
            DailyStreakManager manager = game.dailyStreakManager;
            // A manager that never started a streak sends nothing.
            if (manager == null || manager.curStreakDay <= 0)
            {
                return;
            }
            int curPct = GetCurrentGoldProfitPct(manager);
            // Old and new values are equal, so listeners sync to the saved day, percent and any
            // pending break without seeing an advance.
            game.ModelEventDailyStreakChanged?.Invoke(EventDataPool.instance
                .GetModelEventDailyStreakChangedData(manager.curStreakDay,
                    manager.curStreakDay, curPct, curPct,
                    GetBrokenFromStreakDay(manager)));
        }

        public static void RefreshBuff(GardenLogicContext context)
        {
            var manager = context.Game.dailyStreakManager;
            if (manager == null)
            {
                return;
            }
            // Skips quietly when the AI's buff manager is not a BuffManager.
            if (!(context.Ai.buffManager is BuffManager buffManager))
            {
                return;
            }
            // A fresh buff is built on each call from the current percent; it is 0 while the
            // feature is off or a break is pending.
            var buff = new BuffDailyStreak
            {
                pct = ConfigUtilExt.IsSeptember2026DailyStreak()
                    ? GetCurrentGoldProfitPct(manager) : 0,  // 0 = not active.
            };
            buffManager.Add(context, buff);
        }
    }
}
