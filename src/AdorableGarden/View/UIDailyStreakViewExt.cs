/*
 * Drives the daily streak panel in two modes, advance and break. Initialize and the model-change
 * handler work out the day to show and the old and new gold profit percentages, then call Render,
 * which sets the colors and texts, lays out the week grid and, in break mode, wires the repair
 * cost, charges and resource list. The open sequences each stop the view's coroutines, reset
 * animation state, start a hero beat and register one pending landing group; after the entrance
 * group the week grid lands, then the cascade group plays, the gold profit counts up and its band
 * bounces. Static fields carry state between calls: the start-over flag, the pending landing
 * count, the percentages Render stashed and the running tilt coroutine. The button handlers raise
 * view events on a GardenGameView.
 */
using System.Collections;
using Miraren;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    // Static presentation helpers for UIDailyStreakView: renders the advance or
    // break state of the daily streak panel, plays its open sequences and
    // handles its action buttons.
    public static class UIDailyStreakViewExt
    {
        /// <summary>
        /// Day starts are second counts, so week cells are spaced by this amount and
        /// GetWeekDayIndex divides by it to turn a time difference into a whole-day offset.
        /// </summary>
        public const long SEC_PER_DAY = 86400L;

        /// <summary>
        /// Length of the streak numeral's tilt settle, from a random angle back to upright.
        /// </summary>
        private const float ADVANCE_TILT_SEC = 0.2f;
        /// <summary>
        /// Full interval between stamp landings, used for the last few stamps and as the upper end
        /// of the eased ramp.
        /// </summary>
        private const float STAMP_LANDING_STAGGER_SEC = 0.2f;
        /// <summary>
        /// Interval for the very first stamp when the ramp applies; later stamps ease up from this
        /// toward the full interval.
        /// </summary>
        private const float STAMP_LANDING_STAGGER_MIN_SEC = 0.03f;
        /// <summary>
        /// The final stamps in the sweep always keep the full interval; when there are this many or
        /// fewer landing cells, every stamp uses it.
        /// </summary>
        private const int STAMP_LANDING_SLOW_TAIL = 3;

        /// <summary>
        /// Peak scale of the profit text punch, which then shrinks linearly back to 1 over
        /// PROFIT_BAND_BOUNCE_SEC.
        /// </summary>
        private const float PROFIT_BAND_BOUNCE_SCALE = 1.05f;
        private const float PROFIT_BAND_BOUNCE_SEC = 0.25f;
        /// <summary>
        /// Used both as the length of the count-up and as the wait before the band bounce, so the
        /// bounce starts as the count ends; changing one use without the other breaks that
        /// alignment.
        /// </summary>
        private const float GOLD_PROFIT_COUNT_SEC = 1f;
        /// <summary>
        /// Gap between the hero beat and tilt starting and the burst behind the numeral.
        /// </summary>
        private const float HERO_BURST_DELAY_SEC = 0.1f;
        /// <summary>
        /// AnimSimple components are grouped by matching their id to these strings: entrance timing
        /// gates the grid landing, and the cascade group plays after all landing groups end.
        /// </summary>
        private const string ENTRANCE_ID = "StreakEntrance";
        private const string CASCADE_ID = "StreakCascade";
        /// <summary>
        /// Animator state name used both to play the strike and to park it frozen on its first
        /// frame.
        /// </summary>
        private const string STRIKE_STATE_NAME = "Strike";
        /// <summary>
        /// The advance colors and the break colors below come in matching pairs, background,
        /// pattern, header and target, and Render picks one set from the break flag.
        /// </summary>
        private static readonly Color ADVANCE_BG_COLOR = new Color(
            0.976f, 0.906f, 0.788f
        );
        private static readonly Color ADVANCE_PATTERN_COLOR = new Color(
            0.955f, 0.843f, 0.69f
        );
        private static readonly Color ADVANCE_HEADER_COLOR = new Color(
            0.906f, 0.663f, 0.353f
        );
        private static readonly Color ADVANCE_TARGET_COLOR = new Color(
            0.298f, 0.694f, 0.361f
        );

        private static readonly Color BREAK_BG_COLOR = new Color(
            0.973f, 0.824f, 0.863f
        );
        private static readonly Color BREAK_PATTERN_COLOR = new Color(
            0.973f, 0.804f, 0.839f
        );
        private static readonly Color BREAK_HEADER_COLOR = new Color(
            0.886f, 0.639f, 0.706f
        );
        private static readonly Color BREAK_TARGET_COLOR = new Color(
            0.933f, 0.486f, 0.494f
        );
        /// <summary>
        /// The numeral gets this color in both modes, because Render assigns it whatever the break
        /// flag is.
        /// </summary>
        private static readonly Color ADVANCE_STREAK_DAY_COLOR = new Color(
            0.545f, 0.29019608f, 0.35686275f
        );
        /// <summary>
        /// The repair cost text is white when the player can afford the repair and uses the short
        /// color otherwise.
        /// </summary>
        private static readonly Color REPAIR_COST_AFFORD_COLOR = Color.white;
        private static readonly Color REPAIR_COST_SHORT_COLOR = new Color(
            0.79215686f, 0.054901963f, 0.054901963f
        );

        /// <summary>
        /// Added to the measured width of the numeral so the strike bar reaches past both edges of
        /// the text.
        /// </summary>
        private const float STRIKE_WIDTH_OVERHANG = 16f;
        /// <summary>
        /// Localization keys passed to StringParamLoc; the gold profit key also gets the formatted
        /// percentage as its parameter.
        /// </summary>
        private const string TERM_DAY_STREAK = "DailyStreak/DayStreak";
        private const string TERM_DAY_MISSED = "DailyStreak/DayMissed";
        private const string TERM_GOLD_PROFIT = "DailyStreak/GoldProfit";
        /// <summary>
        /// The tilt picks a random z angle between minus and plus this many degrees.
        /// </summary>
        private const float NUMBER_BOUNCE_ROTATION_RANGE_DEG = 8f;

        // Set while a start-over request is in flight; the model change event
        // clears it.
        private static bool s_startOverAwaitingResponse;
        /// <summary>
        /// Counts landing groups that have started but not ended. An open sequence adds one,
        /// EndLandingGroup removes one, and the cascade plays only when the count drops back to
        /// zero. RestartRevealCascade zeroes it, because coroutines stopped by StopAllCoroutines
        /// never reach EndLandingGroup.
        /// </summary>
        private static int s_pendingLandingGroups;

        /// <summary>
        /// Render writes both percentages. The count-up reads them, and the animation reset puts
        /// the text back to the from value.
        /// </summary>
        private static int s_goldProfitFromPct;
        private static int s_goldProfitToPct;
        /// <summary>
        /// Handle of the running tilt, kept so a new tilt can stop the old one first. It is cleared
        /// on reset because StopAllCoroutines has already ended that coroutine.
        /// </summary>
        private static Coroutine s_activeNumberBounceCoroutine;

        public static void Initialize(BaseGame game, BaseGameView gameView, UIDailyStreakView view)
        {
            if (view == null || game == null) return;
            var mgr = game.dailyStreakManager;
            if (mgr == null) return;

            // A value above zero means the streak is broken, and Render receives it as
            // brokenFromStreakDay to switch to break mode.
            int todayBrokenFrom = mgr.GetBrokenFromStreakDay();
            int displayedDay = mgr.curStreakDay;
            // A broken streak compares against the day after the broken one;
            // otherwise the previous day is compared with the current one.
            int oldPct = todayBrokenFrom > 0
                ? DailyStreakGardenAISubControllerExt.GetGoldProfitPct(todayBrokenFrom + 1)
                : DailyStreakGardenAISubControllerExt.GetGoldProfitPct(mgr.curStreakDay - 1);
            // Render keeps both values so the open sequence can count the profit text from oldPct
            // up to newPct.
            int newPct = mgr.GetCurrentGoldProfitPct();
            Render(game, gameView, view, displayedDay, oldPct, newPct, todayBrokenFrom);
        }

        public static void OnOpen(BaseGame game, BaseGameView gameView, UIDailyStreakView view)
        {
            if (view == null || game == null) return;
            var mgr = game.dailyStreakManager;
            if (mgr == null) return;
            // Uses the same broken-day test as the break flag in Render, so the sequence played
            // matches the panel shown.
            if (mgr.GetBrokenFromStreakDay() > 0)
            {
                PlayRepairOpenSequence(view);
                return;
            }
            PlayAdvanceOpenSequence(view);
        }

        public static void OnContinueButtonClick(BaseGame game, BaseGameView gameView, UIDailyStreakView view)
        {
            if (view == null) return;
            // Continue only closes the panel and raises no model event.
            view.RequestClose();
        }

        /// <summary>
        /// Raises the start-over event and then decides whether to close the panel. If the event's
        /// handling changes the model within the same call, OnModelEventDailyStreakChanged clears
        /// the flag and the panel stays open to show the new state; otherwise the panel closes.
        /// </summary>
        public static void OnStartOverButtonClick(BaseGame game, BaseGameView gameView, UIDailyStreakView view)
        {
            if (view == null || game == null) return;
            var gameViewConcrete = gameView as GardenGameView;
            if (gameViewConcrete == null)
            {
                Debug.LogWarning("[UIDailyStreakViewExt].OnStartOverButtonClick not a GardenGameView");
                return;
            }
            // A click that arrives while the event is still being invoked is ignored, and so is
            // any click when no break is pending.
            if (s_startOverAwaitingResponse) return;
            if (!game.IsBreakPending()) return;

            // The action buttons are disabled before the event is raised so they cannot be pressed
            // while it is handled.
            SetActionButtonsInteractable(view, false);
            s_startOverAwaitingResponse = true;
            bool restoredSynchronously = false;
            // The flag is raised only while the invoke runs; the finally block always lowers it
            // and turns the buttons back on, even when the invoke throws.
            try
            {
                gameViewConcrete.ViewEventDailyStreakStartOverRequested?.Invoke(
                    EventsData.EventDataPool.instance.GetViewEventDailyStreakStartOverRequestedData()
                );
            }
            finally
            {
                // A false flag here means the model-change handler ran inside the invoke and
                // cleared it.
                if (s_startOverAwaitingResponse == false)
                {
                    restoredSynchronously = true;
                }
                s_startOverAwaitingResponse = false;
                SetActionButtonsInteractable(view, true);
            }
            // Nothing re-rendered the panel synchronously, so it is closed. This line is not
            // reached when the invoke throws.
            if (restoredSynchronously == false)
            {
                view.RequestClose();
            }
        }

        public static void OnRepairButtonClick(BaseGame game, BaseGameView gameView, UIDailyStreakView view)
        {
            if (view == null || game == null) return;
            var gameViewConcrete = gameView as GardenGameView;
            if (gameViewConcrete == null)
            {
                Debug.LogWarning("[UIDailyStreakViewExt].OnRepairButtonClick not a GardenGameView");
                return;
            }
            // The repair event is raised only when this check passes; on a failed check the
            // handler returns without raising anything.
            var repairCost = game.GetRepairCost();
            if (ViewStoreUtil.CheckIsHaveEnoughAndOpenStoreIfNeeded(
                    game, gameView, repairCost
                ) == false)
            {
                return;
            }
            gameViewConcrete.ViewEventDailyStreakRepairRequested?.Invoke(
                EventsData.EventDataPool.instance.GetViewEventDailyStreakRepairRequestedData()
            );
        }

        public static void OnUseChargeButtonClick(BaseGame game, BaseGameView gameView, UIDailyStreakView view)
        {
            if (view == null || game == null) return;
            var gameViewConcrete = gameView as GardenGameView;
            if (gameViewConcrete == null)
            {
                Debug.LogWarning("[UIDailyStreakViewExt].OnUseChargeButtonClick not a GardenGameView");
                return;
            }
            var mgr = game.dailyStreakManager;
            // Charges are checked here as well as by the button's visibility, so a click with a
            // null manager or zero charges does nothing.
            if (mgr == null || mgr.repairCharges <= 0) return;
            gameViewConcrete.ViewEventDailyStreakRepairWithChargeRequested?.Invoke(
                EventsData.EventDataPool.instance.GetViewEventDailyStreakRepairWithChargeRequestedData()
            );
        }

        /// <summary>
        /// Handles a model change by clearing the start-over flag, which is how
        /// OnStartOverButtonClick detects a synchronous response. It then re-enables the buttons,
        /// re-renders from the event's old and new percentages and broken day, and replays the open
        /// sequence for the new mode.
        /// </summary>
        public static void OnModelEventDailyStreakChanged(
            BaseGame game,
            BaseGameView gameView,
            UIDailyStreakView view,
            EventsData.ModelEventDailyStreakChangedData eventData)
        {
            if (view == null || game == null || eventData == null) return;
            s_startOverAwaitingResponse = false;
            SetActionButtonsInteractable(view, true);
            Render(
                game,
                gameView,
                view,
                game.dailyStreakManager.curStreakDay,
                eventData.oldGoldProfitPct,
                eventData.newGoldProfitPct,
                eventData.brokenFromStreakDay
            );
            // A brokenFromStreakDay of zero or less is the advance case, the same rule Render uses
            // for its break flag.
            if (eventData.brokenFromStreakDay <= 0)
            {
                PlayAdvanceOpenSequence(view);
                return;
            }
            PlayRepairOpenSequence(view);
        }

        // Week column of a day start, counted from today's column:
        // 0 = Monday ... 6 = Sunday.
        public static int GetWeekDayIndex(long dayStart)
        {
            long today = DailyStreakGardenAISubControllerExt.GetTodayDayStart();
            // Today's column = (DayOfWeek + 6) % 7  (Mon=0 … Sun=6).
            int todayCol = (((int)ServerTimeSubManager.startOfDayInLA.DayOfWeek) + 6) % 7;
            // Integer division truncates toward zero, so dayStart is expected to fall on a day
            // boundary, or the offset is cut short.
            long dayOffset = (dayStart - today) / SEC_PER_DAY;
            // C# % keeps the sign of a negative operand, so the value is taken mod 7, has 7 added
            // and is taken mod 7 again to land in the range 0 to 6.
            return (((int)(todayCol + dayOffset)) % 7 + 7) % 7;
        }

        // First row cell: the start of the current calendar week.
        private static long GetRowStartDayStart()
        {
            return DailyStreakGardenAISubControllerExt.GetWeekStartDayStart();
        }

        // Lay out the week: one cell per day, starting at the week start.
        private static void RenderWeekGrid(BaseGame game, BaseGameView gameView, UIDailyStreakView view)
        {
            if (view.weekCells == null) return;
            long firstDayStart = GetRowStartDayStart();
            for (int i = 0; i < view.weekCells.Length; i++)
            {
                var cell = view.weekCells[i];
                if (cell == null) continue;
                cell.Initialize(game, gameView, firstDayStart + i * SEC_PER_DAY);
            }
        }

        /// <summary>
        /// Returns the first cell whose current-day panel is active, which depends on
        /// RenderWeekGrid having already set up the cells. It returns null when no cell is marked.
        /// </summary>
        private static DailyStreakCellView GetTodayCell(UIDailyStreakView view)
        {
            if (view == null || view.weekCells == null) return null;
            for (int i = 0; i < view.weekCells.Length; i++)
            {
                var cell = view.weekCells[i];
                if (cell == null) continue;
                if (cell.currentDayPanel != null && cell.currentDayPanel.activeSelf)
                {
                    return cell;
                }
            }
            return null;
        }

        // Sweep the week grid left→right at a stagger, only on cells that have
        // a stamp, missed or patch panel active. Today's stamp plays its own
        // burst right when its land finishes.
        private static IEnumerator PlayWeekGridLandingSequence(
            UIDailyStreakView view,
            bool playTodayBurst)
        {
            if (view == null || view.weekCells == null)
            {
                EndLandingGroup(view);
                yield break;
            }
            var todayCell = GetTodayCell(view);
            // Landing cells are collected first so the stagger index and count cover only cells
            // that actually land, not blank cells.
            System.Collections.Generic.List<DailyStreakCellView> landingCells =
                new System.Collections.Generic.List<DailyStreakCellView>();
            for (int i = 0; i < view.weekCells.Length; i++)
            {
                var cell = view.weekCells[i];
                if (cell == null) continue;
                bool hasStamp = cell.stampPanel != null && cell.stampPanel.activeSelf;
                bool hasMisstamp = cell.missedPanel != null && cell.missedPanel.activeSelf;
                bool hasPatch = cell.patchPanel != null && cell.patchPanel.activeSelf;
                if (hasStamp || hasMisstamp || hasPatch) landingCells.Add(cell);
            }

            for (int i = 0; i < landingCells.Count; i++)
            {
                if (view == null)
                {
                    EndLandingGroup(null);
                    yield break;
                }
                var cell = landingCells[i];
                view.StartCoroutine(DailyStreakCellViewExt.PlayLanding(cell));
                // The burst is started only in the advance sequence and only for the cell marked
                // as today.
                if (playTodayBurst && cell == todayCell)
                {
                    view.StartCoroutine(PlayTodayStampBurstOnLand(view, cell));
                }

                // A stagger is also waited out after the last cell, and then the settle tail
                // follows.
                float stagger = GetStampStaggerSec(i, landingCells.Count);
                float elapsed = 0f;
                while (elapsed < stagger)
                {
                    if (view == null)
                    {
                        EndLandingGroup(null);
                        yield break;
                    }
                    elapsed += Time.deltaTime;
                    yield return null;
                }
            }

            // A short extra wait after the last stagger, so the last stamp can finish landing
            // before the cascade starts.
            const float SETTLE_TAIL_SEC = 0.13333334f;
            float waitElapsed = 0f;
            while (waitElapsed < SETTLE_TAIL_SEC)
            {
                if (view == null)
                {
                    EndLandingGroup(null);
                    yield break;
                }
                waitElapsed += Time.deltaTime;
                yield return null;
            }
            EndLandingGroup(view);
        }

        // Early stamps land quickly and the interval eases up toward 0.2s.
        // The last three stamps keep the full interval.
        private static float GetStampStaggerSec(int index, int count)
        {
            int easedTailStart = count - STAMP_LANDING_SLOW_TAIL;
            if (easedTailStart <= 0 || index >= easedTailStart) return STAMP_LANDING_STAGGER_SEC;
            float u = index / (float)easedTailStart;
            return Mathf.Lerp(STAMP_LANDING_STAGGER_MIN_SEC, STAMP_LANDING_STAGGER_SEC, u * u);
        }

        // Today's stamp burst waits for its own land to finish, not the row sweep.
        private static IEnumerator PlayTodayStampBurstOnLand(UIDailyStreakView view, DailyStreakCellView todayCell)
        {
            const float TODAY_LAND_SEC = 0.13333334f;
            yield return new WaitForSeconds(TODAY_LAND_SEC);
            PlayTodayStampBurst(view, todayCell);
        }

        private static void PlayTodayStampBurst(UIDailyStreakView view, DailyStreakCellView todayCell)
        {
            // Any missing piece, whether the view, the pool, the cell or its stamp root, skips the
            // burst silently.
            if (view == null || view.streakVfxPool == null || todayCell == null || todayCell.stampRoot == null) return;

            var pooled = view.streakVfxPool.Get();
            if (pooled == null) return;

            // The effect is parented without keeping its world position and then zeroed, so it
            // sits at the stamp root's origin.
            pooled.transform.SetParent(todayCell.stampRoot.transform, false);
            pooled.transform.localPosition = Vector3.zero;
            var particle = pooled.GetComponentInChildren<UI.UIParticleSystem>();
            if (particle != null)
            {
                particle.Play(true);
            }
        }

        /// <summary>
        /// Lowers the pending count without going below zero. Only the call that brings it to zero
        /// starts the cascade and the profit count-up; with a null view the cascade call returns at
        /// once and no coroutine is started.
        /// </summary>
        private static void EndLandingGroup(UIDailyStreakView view)
        {
            if (s_pendingLandingGroups > 0)
            {
                s_pendingLandingGroups -= 1;
            }
            if (s_pendingLandingGroups > 0) return;
            PlayRevealCascade(view);
            if (view != null)
            {
                view.StartCoroutine(PlayProfitBandBounceAfterCascade(view));
            }
        }

        // Let the cascade group finish, then count and bounce the profit band.
        private static IEnumerator PlayProfitBandBounceAfterCascade(UIDailyStreakView view)
        {
            // The total time to the bounce is the cascade group's finish time plus the count-up
            // length.
            yield return new WaitForSeconds(GetGroupFinishSec(view, CASCADE_ID));
            if (view == null) yield break;
            // Count the gold profit first, then bounce after the count finishes.
            view.StartCoroutine(PlayGoldProfitCount(view));
            yield return new WaitForSeconds(GOLD_PROFIT_COUNT_SEC);
            PlayProfitBandBounce(view);
        }

        // Integer-step count-up of the gold profit from the old value to the new
        // one. Each value goes through FormatPct so the "+" sign stays live.
        private static IEnumerator PlayGoldProfitCount(UIDailyStreakView view)
        {
            if (view == null || view.newGoldProfitText == null) yield break;
            int fromPct = s_goldProfitFromPct;
            int toPct = s_goldProfitToPct;
            // Equal values skip the animation and show the final text at once.
            if (fromPct == toPct)
            {
                view.newGoldProfitText.SetText(FormatPct(toPct), true);
                yield break;
            }

            float elapsed = 0f;
            while (elapsed < GOLD_PROFIT_COUNT_SEC)
            {
                if (view == null || view.newGoldProfitText == null) yield break;
                elapsed += Time.deltaTime;
                float progress = Mathf.Clamp01(elapsed / GOLD_PROFIT_COUNT_SEC);
                int current = Mathf.RoundToInt(Mathf.Lerp(fromPct, toPct, progress));
                view.newGoldProfitText.SetText(FormatPct(current), true);
                yield return null;
            }
            // Writes the exact target once more after the loop.
            if (view != null && view.newGoldProfitText != null)
            {
                view.newGoldProfitText.SetText(FormatPct(toPct), true);
            }
        }

        private static void PlayProfitBandBounce(UIDailyStreakView view)
        {
            if (view == null || view.newGoldProfitText == null) return;
            view.StartCoroutine(
                PlayPunchScale(
                    view.newGoldProfitText.transform,
                    PROFIT_BAND_BOUNCE_SCALE,
                    PROFIT_BAND_BOUNCE_SEC
                )
            );
        }

        /// <summary>
        /// The scale jumps to the peak and then shrinks linearly to 1. For example, with a 1.05
        /// peak over 0.25s the scale is 1.025 at 0.125s.
        /// </summary>
        private static IEnumerator PlayPunchScale(Transform target, float peakScale, float sec)
        {
            if (target == null) yield break;
            target.localScale = Vector3.one * peakScale;
            float elapsed = 0f;
            while (elapsed < sec)
            {
                if (target == null) yield break;
                elapsed += Time.deltaTime;
                float progress = Mathf.Clamp01(elapsed / sec);
                target.localScale = Vector3.one * Mathf.Lerp(
                    peakScale,
                    1f,
                    progress
                );
                yield return null;
            }
            if (target != null) target.localScale = Vector3.one;
        }

        private static void PlayCalendarNumberTilt(UIDailyStreakView view)
        {
            // Uses calendarBounceTarget when it is set and the numeral's own transform otherwise;
            // ResetTransientAnimationState follows the same choice when it resets rotation.
            Transform target = view != null && view.calendarBounceTarget != null
                ? view.calendarBounceTarget
                : view?.streakDayText != null
                    ? view.streakDayText.transform
                    : null;
            if (view == null || target == null) return;
            // A tilt that is still running is stopped and its rotation cleared, so two tilts never
            // fight over the same transform.
            if (s_activeNumberBounceCoroutine != null)
            {
                view.StopCoroutine(s_activeNumberBounceCoroutine);
            }
            target.localRotation = Quaternion.identity;
            s_activeNumberBounceCoroutine = view.StartCoroutine(
                PlayNumberTilt(target)
            );
        }

        private static IEnumerator PlayNumberTilt(Transform target)
        {
            if (target == null) yield break;
            float maxAngle = UnityEngine.Random.Range(
                -NUMBER_BOUNCE_ROTATION_RANGE_DEG,
                NUMBER_BOUNCE_ROTATION_RANGE_DEG
            );
            // The tilt is about z only, and Slerp brings it linearly back to upright over
            // ADVANCE_TILT_SEC.
            Quaternion startRotation = Quaternion.Euler(0f, 0f, maxAngle);
            target.localRotation = startRotation;
            float elapsed = 0f;
            while (elapsed < ADVANCE_TILT_SEC)
            {
                if (target == null) yield break;
                elapsed += Time.deltaTime;
                float progress = Mathf.Clamp01(elapsed / ADVANCE_TILT_SEC);
                target.localRotation = Quaternion.Slerp(
                    startRotation,
                    Quaternion.identity,
                    progress
                );
                yield return null;
            }
            target.localRotation = Quaternion.identity;
        }

        private static void Render(
            BaseGame game,
            BaseGameView gameView,
            UIDailyStreakView view,
            int streakDay,
            int oldPct,
            int newPct,
            int brokenFromStreakDay)
        {
            // The same rule as the handlers: any broken day above zero selects break mode.
            bool isBreak = brokenFromStreakDay > 0;

            if (view.advancePanel != null) view.advancePanel.SetActive(!isBreak);
            if (view.breakPanel != null) view.breakPanel.SetActive(isBreak);

            if (view.streakDayText != null)
            {
                // In break mode the numeral shows brokenFromStreakDay + 1 with a strike over it,
                // so a streak broken from day 7 shows 8.
                view.streakDayText.SetText(
                    isBreak ? (brokenFromStreakDay + 1).ToString() : streakDay.ToString(),
                    true
                );
                view.streakDayText.color = ADVANCE_STREAK_DAY_COLOR;
                if (view.streakDayStrike != null)
                {
                    view.streakDayStrike.SetActive(isBreak);
                    if (isBreak)
                    {
                        // The mesh must be rebuilt so the text bounds reflect the digits just set
                        // before they are measured. For example, a text 40 wide gives a strike 56
                        // wide.
                        view.streakDayText.ForceMeshUpdate();
                        var strikeRect = (RectTransform)view.streakDayStrike.transform;
                        var strikeSize = strikeRect.sizeDelta;
                        strikeSize.x =
                            view.streakDayText.bounds.size.x + STRIKE_WIDTH_OVERHANG;
                        strikeRect.sizeDelta = strikeSize;
                        // The strike is frozen on its first frame here, and PlayBreakHeroBeat
                        // later plays it from the start.
                        ParkStreakDayStrike(view);
                    }
                }
            }

            if (view.streakLabelText != null)
            {
                view.streakLabelText.SetText(
                    (string)new StringParamLoc(isBreak ? TERM_DAY_MISSED : TERM_DAY_STREAK),
                    true
                );
            }

            if (view.oldGoldProfitText != null)
            {
                view.oldGoldProfitText.SetText(
                    (string)new StringParamLoc(TERM_GOLD_PROFIT, FormatPct(oldPct)),
                    true
                );
            }
            // Both percentages are stored for the count-up. ResetTransientAnimationState then sets
            // the text back to the old value, so the count-up starts from there.
            s_goldProfitFromPct = oldPct;
            s_goldProfitToPct = newPct;

            if (view.newGoldProfitText != null)
            {
                // The new value shows immediately; it stays only when no open sequence follows to
                // reset it.
                view.newGoldProfitText.SetText(FormatPct(newPct), true);
                view.newGoldProfitText.color = isBreak
                    ? BREAK_TARGET_COLOR
                    : ADVANCE_TARGET_COLOR;
            }
            if (view.goldProfitArrowImage != null)
            {
                view.goldProfitArrowImage.color = isBreak
                    ? BREAK_TARGET_COLOR
                    : ADVANCE_TARGET_COLOR;
            }
            if (view.bgImage != null)
            {
                view.bgImage.color = isBreak ? BREAK_BG_COLOR : ADVANCE_BG_COLOR;
            }
            if (view.patternImage != null)
            {
                view.patternImage.color = isBreak ? BREAK_PATTERN_COLOR : ADVANCE_PATTERN_COLOR;
            }
            if (view.goldProfitHeaderBgImage != null)
            {
                view.goldProfitHeaderBgImage.color = isBreak
                    ? BREAK_HEADER_COLOR
                    : ADVANCE_HEADER_COLOR;
            }
            if (view.calendarIdleParticles != null)
            {
                // The calendar's idle particles run only in advance mode.
                view.calendarIdleParticles.gameObject.SetActive(!isBreak);
            }

            RenderWeekGrid(game, gameView, view);

            if (isBreak)
            {
                RenderBreakState(game, gameView, view);
            }
            else
            {
                // Advance mode takes down the break footer's resource list under the anchor.
                view.anchorResourceList?.RemoveChildNoReturn();
            }
        }

        // Break state wiring:
        //   - footer repair cost tinted by whether the player can afford it,
        //   - repair / use-charge buttons toggled by repairCharges,
        //   - resource list under its anchor bound to the game,
        //   - the matching resource button opens the store when funds are short.
        private static void RenderBreakState(BaseGame game, BaseGameView gameView, UIDailyStreakView view)
        {
            var repairCost = game.GetRepairCost();
            // Affordability only tints the cost text here; the repair click checks the funds again
            // when it is pressed.
            bool canAfford = game.IsHaveEnough(repairCost);

            if (view.repairCostText != null)
            {
                view.repairCostText.SetText(repairCost.dropCount.ToString(), true);
                view.repairCostText.color = canAfford
                    ? REPAIR_COST_AFFORD_COLOR
                    : REPAIR_COST_SHORT_COLOR;
            }

            RenderRepairCharges(game, gameView, view);

            // Footer resource view: bind under its anchor.
            var resourceList = view.anchorResourceList?.AddOrGetChild<ResourceViewList>();
            resourceList?.Initialize(game, gameView);

            // The resource button of the cost's type opens the store when
            // funds are short.
            WireGemsButton(game, gameView, resourceList, repairCost);
        }

        private static void RenderRepairCharges(
            BaseGame game,
            BaseGameView gameView,
            UIDailyStreakView view
        )
        {
            var mgr = game.dailyStreakManager;
            // A null manager makes the lifted comparison false, so the repair button is shown
            // rather than the charge button.
            bool hasCharge = mgr?.repairCharges > 0;

            // Only one of the two buttons is visible: use-charge when at least one charge remains,
            // repair otherwise.
            if (view.useChargeButton != null)
            {
                view.useChargeButton.gameObject.SetActive(hasCharge);
            }
            if (view.repairButton != null)
            {
                view.repairButton.gameObject.SetActive(!hasCharge);
            }
            if (view.repairChargesView != null)
            {
                view.repairChargesView.Initialize(game, gameView);
            }
        }

        /// <summary>
        /// Rewires only the resource views whose type matches the repair cost. Listeners are
        /// removed first so that rendering again never stacks handlers, and each handler captures
        /// the cost from the latest render.
        /// </summary>
        private static void WireGemsButton(
            BaseGame game,
            BaseGameView gameView,
            ResourceViewList resourceViewList,
            LootChest repairCost
        )
        {
            if (resourceViewList?.resourceViews == null) return;
            foreach (var rv in resourceViewList.resourceViews)
            {
                if (rv == null || rv.button == null) continue;
                if (rv.specType != repairCost.specType) continue;
                rv.button.onClick.RemoveAllListeners();
                // Only a fund check here; the repair / use-charge buttons
                // own the spend.
                rv.button.onClick.AddListener(() =>
                {
                    ViewStoreUtil.CheckIsHaveEnoughAndOpenStoreIfNeeded(
                        game, gameView, repairCost
                    );
                });
            }
        }

        // Positive values get a leading "+".
        private static string FormatPct(int pct)
        {
            return pct <= 0 ? $"{pct}%" : $"+{pct}%";
        }

        /// <summary>
        /// Called right after StopAllCoroutines, so any tilt, punch or beat may have been cut off
        /// mid-way. It restores neutral transforms, the hero anim default and the old profit text,
        /// then restarts the reveal so the sequence runs from a clean state.
        /// </summary>
        private static void ResetTransientAnimationState(UIDailyStreakView view)
        {
            if (view == null) return;
            s_activeNumberBounceCoroutine = null;
            if (view.streakDayText != null)
            {
                view.streakDayText.transform.localScale = Vector3.one;
            }
            if (view.calendarBounceTarget != null)
            {
                view.calendarBounceTarget.localScale = Vector3.one;
                view.calendarBounceTarget.localRotation = Quaternion.identity;
            }
            else if (view.streakDayText != null)
            {
                view.streakDayText.transform.localRotation = Quaternion.identity;
            }
            if (view.heroBeatAnim != null)
            {
                view.heroBeatAnim.SetToDefault();
            }
            if (view.newGoldProfitText != null)
            {
                // The count-up starts from this old value.
                view.newGoldProfitText.SetText(FormatPct(s_goldProfitFromPct), true);
            }
            RestartRevealCascade(view);
        }

        // Plays every AnimSimple under the view tagged with the given id.
        private static void PlayAnimGroup(UIDailyStreakView view, string id)
        {
            if (view == null) return;
            // Inactive children are included, so group members under hidden objects are still
            // found and played.
            var anims = view.GetComponentsInChildren<AnimSimple>(true);
            if (anims == null) return;
            for (int i = 0; i < anims.Length; i++)
            {
                if (anims[i] == null) continue;
                if (anims[i].id != id) continue;
                anims[i].Play();
            }
        }

        // Longest delay + duration among the group's anims — the instant the
        // whole group is done.
        private static float GetGroupFinishSec(UIDailyStreakView view, string id)
        {
            if (view == null) return 0f;
            var anims = view.GetComponentsInChildren<AnimSimple>(true);
            if (anims == null) return 0f;
            float maxFinish = 0f;
            for (int i = 0; i < anims.Length; i++)
            {
                if (anims[i] == null || anims[i].id != id) continue;
                float finish = anims[i].delay + anims[i].duration;
                if (finish > maxFinish) maxFinish = finish;
            }
            return maxFinish;
        }

        private static void PlayRevealCascade(UIDailyStreakView view)
        {
            PlayAnimGroup(view, CASCADE_ID);
        }

        /// <summary>
        /// The cascade members are stopped and made fully transparent, so they stay hidden until
        /// EndLandingGroup plays the group.
        /// </summary>
        private static void HideCascadeBlocks(UIDailyStreakView view)
        {
            if (view == null) return;
            var anims = view.GetComponentsInChildren<AnimSimple>(true);
            if (anims == null) return;
            for (int i = 0; i < anims.Length; i++)
            {
                if (anims[i] == null || anims[i].id != CASCADE_ID) continue;
                anims[i].Stop();
                if (anims[i].canvasGroup != null)
                {
                    anims[i].canvasGroup.alpha = 0f;
                }
            }
        }

        private static void RestartRevealCascade(UIDailyStreakView view)
        {
            if (view == null) return;
            HideCascadeBlocks(view);
            PlayAnimGroup(view, ENTRANCE_ID);
            // Zeroing here drops counts left by landing coroutines that were stopped before they
            // could end their group; without it, the cascade would never start.
            s_pendingLandingGroups = 0;
            if (view.weekCells != null)
            {
                for (int i = 0; i < view.weekCells.Length; i++)
                {
                    var cell = view.weekCells[i];
                    if (cell == null || cell.stampRoot == null) continue;
                    var anim = cell.stampRoot.GetComponent<Animator>();
                    if (anim != null)
                    {
                        // Each stamp animator is rewound to the start of Idle, so the landing
                        // sweep plays from the same pose each time.
                        anim.Play("Idle", 0, 0f);
                    }
                }
            }
        }

        /// <summary>
        /// All four action buttons change together: Normal when interactable, Disabled otherwise.
        /// </summary>
        private static void SetActionButtonsInteractable(
            UIDailyStreakView view,
            bool interactable
        )
        {
            if (view == null) return;
            var buttonState = interactable
                ? UI.ButtonState.Normal
                : UI.ButtonState.Disabled;
            if (view.startOverButton != null)
            {
                view.startOverButton.buttonState = buttonState;
            }
            if (view.repairButton != null)
            {
                view.repairButton.buttonState = buttonState;
            }
            if (view.useChargeButton != null)
            {
                view.useChargeButton.buttonState = buttonState;
            }
            if (view.continueButton != null)
            {
                view.continueButton.buttonState = buttonState;
            }
        }

        /// <summary>
        /// Order matters: coroutines stop first, then the reset zeroes the pending count, then this
        /// sequence registers its single landing group. The break sequence plays no today burst.
        /// </summary>
        private static void PlayRepairOpenSequence(UIDailyStreakView view)
        {
            if (view == null) return;
            view.StopAllCoroutines();
            ResetTransientAnimationState(view);
            view.StartCoroutine(PlayBreakHeroBeat(view));
            s_pendingLandingGroups += 1;
            view.StartCoroutine(PlayWeekGridLandingAfterReveal(view, false));
        }

        // Waits out the ENTRANCE_ID group before playing the week-grid landing;
        // the CASCADE_ID blocks follow once the landing ends.
        private static IEnumerator PlayWeekGridLandingAfterReveal(
            UIDailyStreakView view,
            bool playTodayBurst)
        {
            yield return new WaitForSeconds(GetGroupFinishSec(view, ENTRANCE_ID));
            // A destroyed view still ends the group, which keeps the pending count balanced.
            if (view == null)
            {
                EndLandingGroup(null);
                yield break;
            }
            view.StartCoroutine(PlayWeekGridLandingSequence(view, playTodayBurst));
        }

        /// <summary>
        /// Same order as the repair sequence, but with the numeral beat in place of the strike and
        /// with today's stamp burst turned on.
        /// </summary>
        private static void PlayAdvanceOpenSequence(UIDailyStreakView view)
        {
            if (view == null) return;
            view.StopAllCoroutines();
            ResetTransientAnimationState(view);
            // Numeral beat: show num−1, then after the entrance restore it,
            // pulse, tilt and burst.
            view.StartCoroutine(PlayHeroNumberBeat(view));
            s_pendingLandingGroups += 1;
            view.StartCoroutine(PlayWeekGridLandingAfterReveal(view, true));
        }

        // The streak day numeral shows num - 1 until the entrance finishes, then
        // restores the final value, plays the hero beat and tilt, and fires the
        // burst shortly after.
        private static IEnumerator PlayHeroNumberBeat(UIDailyStreakView view)
        {
            if (view == null) yield break;

            // Parse the final value from the rendered text; if there is nothing
            // to grow from, play the beat as-is.
            int finalStreakDay = 0;
            // Relies on streakDayText already holding the rendered value. For example, "12" shows
            // "11" during the entrance and then "12"; "1" or text that does not parse is left
            // unchanged.
            bool animateGrowth = view.streakDayText != null
                && int.TryParse(view.streakDayText.text, out finalStreakDay)
                && finalStreakDay > 1;

            if (animateGrowth)
            {
                view.streakDayText.SetText((finalStreakDay - 1).ToString(), true);
            }

            // Waits only on the hero beat's own entrance anim, not on the whole entrance group.
            yield return new WaitForSeconds(GetHeroEntranceFinishSec(view));
            if (view == null) yield break;

            if (animateGrowth && view.streakDayText != null)
            {
                view.streakDayText.SetText(finalStreakDay.ToString(), true);
            }

            if (view.heroBeatAnim != null)
            {
                view.heroBeatAnim.Play();
            }
            // The tilt starts in the same frame as the beat; the burst follows
            // HERO_BURST_DELAY_SEC later.
            PlayCalendarNumberTilt(view);

            yield return new WaitForSeconds(HERO_BURST_DELAY_SEC);
            PlayHeroNumberBurst(view);
        }

        // Seconds until the hero beat's entrance anim finishes.
        private static float GetHeroEntranceFinishSec(UIDailyStreakView view)
        {
            if (view == null || view.heroBeatAnim == null) return 0f;
            var anim = AnimSimple.GetById(view.heroBeatAnim.gameObject, ENTRANCE_ID);
            return anim == null ? 0f : anim.delay + anim.duration;
        }

        /// <summary>
        /// Break counterpart of the numeral beat: after the same entrance wait it plays the strike
        /// that Render parked.
        /// </summary>
        private static IEnumerator PlayBreakHeroBeat(UIDailyStreakView view)
        {
            if (view == null) yield break;
            yield return new WaitForSeconds(GetHeroEntranceFinishSec(view));
            if (view == null) yield break;
            PlayStreakDayStrike(view);
        }

        private static void PlayStreakDayStrike(UIDailyStreakView view)
        {
            if (view == null || view.streakDayStrike == null) return;
            var anim = view.streakDayStrike.GetComponentInChildren<Animator>(true);
            if (anim == null) return;
            // Speed must be restored because parking left the animator at zero speed.
            anim.speed = 1f;
            anim.Play(STRIKE_STATE_NAME, 0, 0f);
        }

        /// <summary>
        /// Play puts the animator at the start of the strike, Update(0) applies that pose at once,
        /// and speed 0 holds it there until PlayStreakDayStrike.
        /// </summary>
        private static void ParkStreakDayStrike(UIDailyStreakView view)
        {
            if (view == null || view.streakDayStrike == null) return;
            var anim = view.streakDayStrike.GetComponentInChildren<Animator>(true);
            if (anim == null) return;
            anim.Play(STRIKE_STATE_NAME, 0, 0f);
            anim.Update(0f);
            anim.speed = 0f;
        }

        // A burst behind the restored numeral, fired from the hero beat.
        private static void PlayHeroNumberBurst(UIDailyStreakView view)
        {
            if (view == null || view.streakVfxPool == null || view.streakDayText == null) return;

            var pooled = view.streakVfxPool.Get();
            if (pooled == null) return;

            pooled.transform.SetParent(view.streakDayText.transform, false);
            pooled.transform.localPosition = Vector3.zero;
            var particle = pooled.GetComponentInChildren<UI.UIParticleSystem>();
            if (particle != null)
            {
                particle.Play(true);
            }
        }
    }
}
