using System.Collections;
using System.Collections.Generic;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    public static class DailyStreakCellViewExt
    {
        /// <summary>
        /// RGB components are in the 0–1 range.
        /// </summary>
        private static readonly Color DEFAULT_DAY_LABEL_COLOR = new Color(0.663f, 0.388f, 0.373f);
        private static readonly Color CURRENT_DAY_LABEL_COLOR = new Color(0.784f, 0.431f, 0.886f);

        private const string STAMP_LAND_STATE_NAME = "Land";
        public const string STAMP_IDLE_STATE_NAME = "Idle";
        /// <summary>
        /// 8 / 60 ≈ 0.133 s, eight frames at 60 fps.
        /// </summary>
        public const float STAMP_LANDING_SEC = 8f / 60f;

        // Per-cell base positions captured at the first variance pass. Only the slight
        // jitter injected by ApplyStampVariance below differs per-dayStart.
        private const float STAMP_POSITION_JITTER = 6f;
        private const float STAMP_ROTATION_JITTER = 12f;
        /// <summary>
        /// Keyed per cell instance, so repeated calls jitter around the first captured position
        /// instead of adding offsets on top of each other.
        /// </summary>
        private static readonly Dictionary<DailyStreakCellView, Vector2> s_stampBasePositions = new Dictionary<DailyStreakCellView, Vector2>();

        /// <summary>
        /// A null game passes a null manager to the mark queries.
        /// </summary>
        public static void Initialize(BaseGame game, BaseGameView gameView, DailyStreakCellView cellView, long dayStart)
        {
            if (cellView == null)
            {
                return;
            }

            // The stamp root stays hidden until PlayLanding reactivates it.
            SetPanelActive(cellView.stampRoot, false);

            var manager = game?.dailyStreakManager;
            var todayStart = DailyStreakGardenAISubControllerExt.GetTodayDayStart();
            var isToday = dayStart == todayStart;
            var mark = DailyStreakGardenAISubControllerExt.GetDayMark(manager, dayStart);

            // Backfilled cells always render in the patch skin so the player can
            // immediately tell repaired history apart from organic stamps.
            var isBackfilled = mark == DailyStreakDayMark.Backfilled;
            var isBroken = DailyStreakGardenAISubControllerExt.GetBrokenFromStreakDay(manager) > 0;
            // While the streak is broken, today also counts as stamped.
            var isStampedOrBackfilled = mark == DailyStreakDayMark.Stamped || isBackfilled
                || (isToday && isBroken);
            var isMissed = mark == DailyStreakDayMark.Missed;

            // Stamp and patch panels are exclusive: a backfilled day shows only the patch.
            SetPanelActive(cellView.stampPanel, isStampedOrBackfilled && !isBackfilled);
            SetPanelActive(cellView.patchPanel, isBackfilled);
            SetPanelActive(cellView.missedPanel, isMissed);
            // The empty panel is always shown, as a base under any mark.
            SetPanelActive(cellView.emptyPanel, true);
            SetPanelActive(cellView.currentDayPanel, isToday);
            ApplyStampVariance(cellView, dayStart);

            if (cellView.dayLabelText != null)
            {
                cellView.dayLabelText.color = isToday ? CURRENT_DAY_LABEL_COLOR : DEFAULT_DAY_LABEL_COLOR;
            }
        }

        // Applies a slight deterministic position jitter and rotation to the stamp panel
        // based on dayStart hash, so each visible stamp reads as "embossed differently"
        // instead of a row of identical clones. Bounded to a few pixels and degrees.
        private static void ApplyStampVariance(DailyStreakCellView cellView, long dayStart)
        {
            var rect = cellView.stampPanel != null ? cellView.stampPanel.transform as RectTransform : null;
            if (rect == null)
            {
                return;
            }

            if (!s_stampBasePositions.TryGetValue(cellView, out var baseAnchored))
            {
                baseAnchored = rect.anchoredPosition;
                s_stampBasePositions[cellView] = baseAnchored;
            }

            // The same dayStart gives the same seed, so a day's stamp gets the same offset on
            // every open. Each value maps [0,1) to [-1,1): x and y stay within ±6 px, rotation
            // within ±12°.
            var rng = new System.Random(dayStart.GetHashCode());
            var jitterX = ((float)rng.NextDouble() * 2f - 1f) * STAMP_POSITION_JITTER;
            var jitterY = ((float)rng.NextDouble() * 2f - 1f) * STAMP_POSITION_JITTER;
            var jitterRot = ((float)rng.NextDouble() * 2f - 1f) * STAMP_ROTATION_JITTER;

            rect.anchoredPosition = baseAnchored + new Vector2(jitterX, jitterY);
            rect.localRotation = Quaternion.Euler(0f, 0f, jitterRot);
        }

        // Plays the landing animation on the cell's mark panel.
        //
        // Coroutine resets the Animator to frame 0 of "Land" and yields a fixed duration.
        // Ends immediately when the cell has no mark.
        public static IEnumerator PlayLanding(DailyStreakCellView cellView)
        {
            if (cellView == null || cellView.stampRoot == null)
            {
                yield break;
            }

            // Reads the panel states that Initialize set.
            var hasMark = (cellView.stampPanel != null && cellView.stampPanel.activeSelf)
                || (cellView.missedPanel != null && cellView.missedPanel.activeSelf)
                || (cellView.patchPanel != null && cellView.patchPanel.activeSelf);
            if (!hasMark)
            {
                yield break;
            }

            var animator = cellView.stampRoot.GetComponent<Animator>();
            if (animator == null)
            {
                yield break;
            }

            // Re-show stampRoot: Initialize deactivated it.
            // Per-panel activeSelf still gates which panel the landing animator drives.
            SetPanelActive(cellView.stampRoot, true);

            // Normalized time 0 restarts "Land" from its first frame even if it is already
            // playing.
            animator.Play(STAMP_LAND_STATE_NAME, 0, 0f);
            // Waits a fixed time rather than the clip's real length.
            yield return new WaitForSeconds(STAMP_LANDING_SEC);
        }

        /// <summary>
        /// Unassigned panels are skipped, so cells may leave any panel empty.
        /// </summary>
        private static void SetPanelActive(GameObject panel, bool isActive)
        {
            if (panel == null)
            {
                return;
            }

            panel.SetActive(isActive);
        }

    }
}
