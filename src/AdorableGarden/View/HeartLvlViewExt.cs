/*
 * Drives the heart-level overlay. It shows the player's heart level and progress toward the next
 * level, and it requests a level-up once the player holds enough heart currency. When the overlay
 * is opened with a different new level, it plays a level-up sequence instead of a static fill.
 * That sequence is a chain of coroutines run on the view: PlayLevelUpAnim scrolls the level list,
 * starts PlayProgressAnim to drain the bar and starts one FlyHeart per flying heart, then waits
 * for the hearts and redraws at the new level. HeartLvlView.IsPlayingAnimation stays set for the
 * whole sequence, so resource updates that arrive meanwhile don't overwrite the animated bar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Audio;
using Miraren.View;
using Miraren.Numeric;
using Miraren.UI;
using Miraren.Util;
using UnityEngine;
using echo17.EnhancedUI.EnhancedGrid;
using echo17.EnhancedUI.Helpers;

namespace Miraren.AdorableGarden.View
{
    public static class HeartLvlViewExt
    {
        #region public

        /// <summary>
        /// An animation runs only when newLvl is positive and differs from lvl. Callers that pass
        /// -1 for the new values, or that repeat the current level, get the static layout at lvl
        /// with heartCount.
        /// </summary>
        public static void Initialize(BaseGame game, BaseGameView gameView, HeartLvlView heartLvlView,
            int lvl, int heartCount, int newLvl, int newHeartCount)
        {
            // Play animation
            if (newLvl > 0 && newLvl != lvl)
            {
                // Set before the coroutine starts, so a resource update fired in the same frame is
                // already ignored by OnModelEventResourceUpdated.
                heartLvlView.IsPlayingAnimation = true;
                heartLvlView.StartCoroutine(PlayLevelUpAnim(game, gameView, heartLvlView, lvl, heartCount
                    , newLvl, newHeartCount));
            }
            else
            {
                heartLvlView.scroller.Initialize(game, gameView, lvl, true, true);
                InitializeProgress(game, gameView, heartLvlView, lvl, heartCount);
            }
        }

        public static void OnLevelUpButtonClick(BaseGame game, BaseGameView gameView, HeartLvlView heartLvlView)
        {
            // Compares the cost of the current level with the heart currency held. For example,
            // with 40 hearts and 50 needed, only the shortage message is shown and no event is
            // raised.
            int curHeartLvl = game.playerStatsManager.GetPlayerStat(PlayerStat.HeartLvl, 0);
            int curHeartCount = (int)game.GetResourceCount(SpecType.HeartCurrency);
            int heartsToNextLvl = HeartLvlTemplate.GetHeartLvlTemplate().GetHeartsToNextLvl(curHeartLvl);
            if (curHeartCount < heartsToNextLvl)
            {
                string msg = (string)new StringParamLoc(ScriptLocalization.Common.NotEnough,
                    SpecTypeExt.GetName(SpecType.HeartCurrency));
                
                MetaManager.instance.view.GetSubView<SystemTextSubView>().ShowSystemText(msg);
                return;
            }
            
            // The level-up itself is left to whatever listens to this view event; this method only
            // raises the event once the player can afford it.
            gameView.ViewEventHeartLvlUpRequested?.Invoke(EventDataPool.instance.GetViewEventHeartLvlUpRequestedData());
        }
        
        public static void OnModelEventResourceUpdated(BaseGame game, BaseGameView gameView, HeartLvlView heartLvlView, ModelEventResourceUpdatedData eventData)
        {
            // Ignored while the level-up sequence runs, because the sequence drives the progress
            // bar itself and sets the final values when it is done.
            if (eventData.specType != SpecType.HeartCurrency || heartLvlView.IsPlayingAnimation)
            {
                return;
            }
            
            int heartLvl = game.playerStatsManager.GetPlayerStat(PlayerStat.HeartLvl, 0);
            int heartCount = (int)game.GetResourceCount(SpecType.HeartCurrency);
            InitializeProgress(game, gameView, heartLvlView, heartLvl, heartCount);
        }
        #endregion
        
        #region private

        private static void InitializeProgress(BaseGame game, BaseGameView gameView, HeartLvlView heartLvlView,
            int heartLvl, int heartCount)
        {
            int heartsToNextLvl = HeartLvlTemplate.GetHeartLvlTemplate().GetHeartsToNextLvl(heartLvl);
            // The label shows the next level number (level 4 shows 5), while the bar's maximum is
            // the cost of going from heartLvl to that next level.
            heartLvlView.nextHeartLvlText.SetText(StringUtil.ToString(heartLvl + 1));
            heartLvlView.heartProgressBar.UpdateMaxValue((float)heartsToNextLvl);
            heartLvlView.heartProgressBar.UpdateValue(heartCount);
        }

        private static IEnumerator PlayLevelUpAnim(BaseGame game, BaseGameView gameView, HeartLvlView heartLvlView,
            int oldLvl, int oldHeartCount, int newLvl, int newHeartCount)
        {
            // Input to the level list is blocked for the whole sequence and restored at its end.
            heartLvlView.scroller.canvasGroup.blocksRaycasts = false;
            HeartLvlTemplate template = HeartLvlTemplate.GetHeartLvlTemplate();
            int heartsNeeded = template.GetHeartsToNextLvl(oldLvl);
            // Adds the old level's cost back to the remaining count, so the bar starts from the
            // cost plus what is left. For example, a cost of 25 with 3 remaining starts the bar at
            // 28, and it drains to 3.
            int heartCount = heartsNeeded + newHeartCount;

            // The list and bar are first drawn at the old level, so the level-up can be seen
            // happening.
            heartLvlView.scroller.Initialize(game, gameView, oldLvl, true, true);
            InitializeProgress(game, gameView, heartLvlView, oldLvl, heartCount);

            // Wait for the scroller to initialize, then jump to the current level
            while (heartLvlView.scroller.IsInitialized == false)
            {
                yield return null;
            }

            // Jumps one level back, then tweens forward to the old level. At level 0 both indices
            // are 0, so only the tween step runs.
            int startScrollLvl = Mathf.Max(0, oldLvl - 1);
            int endScrollLvl = oldLvl;
            if (startScrollLvl != endScrollLvl)
            {
                heartLvlView.scroller.enhancedGrid.JumpToDataIndex(startScrollLvl);
            }
            yield return new WaitForSeconds(0.2f);
            heartLvlView.scroller.enhancedGrid.JumpToDataIndex(endScrollLvl
                , TweenType.immediate, 0f, EnhancedGrid.EnhancedGridLoopJumpDirection.Closest
                , TweenType.easeOutQuad, 0.25f);
            yield return new WaitForSeconds(0.125f);

            // At most 10 hearts fly, however large the cost. The bar drain lasts one gap time per
            // flying heart, so it spans the same staggered window as the heart launches.
            int numHeartsFly = Mathf.Min(heartsNeeded, 10);
            
            heartLvlView.StartCoroutine(PlayProgressAnim(heartLvlView
                , heartCount, newHeartCount
                , heartLvlView.flyingHeartGapTime * numHeartsFly));

            List<Coroutine> listCoroutines = new List<Coroutine>(numHeartsFly);
            
            LootGainSubView lootGainView = MetaManager.instance.view.GetSubView<LootGainSubView>();
            
            // Start flying hearts
            Transform hudCanvas = heartLvlView.flyingHeartPool.GetActiveParent();
            // The old level's cell may not be on screen. In that case it is null, the hearts fly
            // back to their own start area and the unlock effects are skipped.
            HeartLvlCell cell = heartLvlView.scroller.GetActiveCellByDataIndex(oldLvl) as HeartLvlCell;
            // Positions are converted into the local space of the flying hearts' parent, because
            // FlyHeart sets localPosition.
            Vector3 startPos = hudCanvas.InverseTransformPoint(heartLvlView.heartProgressBar.transform.position);
            Vector2 startPosOffset = (heartLvlView.heartProgressBar.transform as RectTransform).rect.size / 2;
            Vector3 toPos = cell != null
                ? hudCanvas.InverseTransformPoint(cell.iconRndr.transform.position)
                : startPos;
            // Clears hearts left over from any earlier run before new ones are taken from the
            // pool.
            heartLvlView.flyingHeartPool.ReleaseAll();
            for (int i = 0; i < numHeartsFly; ++i)
            {
                Transform heart = heartLvlView.flyingHeartPool.Get<Transform>();
                // A normalized random point lies on the unit circle; scaling it by half the bar's
                // size places each heart on an ellipse around the bar's centre. For example, a
                // 400x40 bar gives offsets of up to 200 across and 20 up or down.
                Vector2 circlePos = UnityEngine.Random.insideUnitCircle.normalized;
                Vector3 heartStartPos = startPos + new Vector3(circlePos.x * startPosOffset.x, circlePos.y * startPosOffset.y);
                float delay = heartLvlView.flyingHeartGapTime * i;
                Action lastHeartCallback = null;
                // Only the first heart carries the callback that starts the cell's pre-unlock
                // animation; it has zero delay, so it launches first.
                if (i == 0)
                {
                    lastHeartCallback = () =>
                    {
                        if (cell != null)
                        {
                            cell.unlockAnim.enabled = true;
                            cell.unlockAnim.SetTrigger("PreUnlock");
                        }
                    };
                }
                listCoroutines.Add(heartLvlView.StartCoroutine(FlyHeart(heartLvlView, heart, heartStartPos, toPos, delay
                    , lastHeartCallback)));
            }

            // Yielding each coroutine in turn waits until every flying heart has finished.
            foreach (Coroutine co in listCoroutines)
            {
                yield return co;
            }
            // Burst anim of the new heart lvl cell
            yield return new WaitForSeconds(0.125f);
            
            // Redraws the bar at the new level and remaining hearts, replacing whatever value the
            // drain left.
            InitializeProgress(game, gameView, heartLvlView, newLvl, newHeartCount);
            if (cell != null)
            {
                cell.Refresh();
                cell.unlockAnim.SetTrigger("Unlock");
                AudioUtil.PlaySound("SFX_HeartLevelUp");
                // A collect effect from the loot gain view's pool is placed on the unlocked cell's
                // icon and parented to this view.
                GameObject lootVfx = lootGainView.vfxLootCollectPool.Get();
                lootVfx.transform.SetParent(heartLvlView.transform);
                lootVfx.transform.position = cell.iconRndr.transform.position;
            }

            // Cleared last, so resource updates are handled again only after the final values are
            // drawn.
            heartLvlView.IsPlayingAnimation = false;
            heartLvlView.scroller.canvasGroup.blocksRaycasts = true;
        }
        
        /// <summary>
        /// Interpolates the bar linearly from startVal to endVal. Time advances after each yield,
        /// so the first frame shows startVal.
        /// </summary>
        private static IEnumerator PlayProgressAnim(HeartLvlView heartLvlView, int startVal, int endVal
            , float duration)
        {
            float elapsedTime = 0;
            while (elapsedTime < duration)
            {
                float timer = elapsedTime / duration;
                float number =
                    DG.Tweening.DOVirtual.EasedValue(startVal, endVal, timer, DG.Tweening.Ease.Linear);
                heartLvlView.heartProgressBar.UpdateValue(number);
                yield return null;
                elapsedTime += Time.deltaTime;
            }
            // Sets the exact end value, because the last frame can stop short of a timer of 1. It
            // also covers a zero duration, where the loop never runs.
            heartLvlView.heartProgressBar.UpdateValue(endVal);
        }

        private static IEnumerator FlyHeart(HeartLvlView heartLvlView, Transform heart, Vector3 startPos,
            Vector3 toPos, float delay, Action doneCallback)
        {
            // Kept hidden during its delay, so staggered hearts don't sit visible at a stale
            // position.
            heart.gameObject.SetActive(false);
            yield return new WaitForSeconds(delay);
            
            heart.gameObject.SetActive(true);
            heart.localPosition = startPos;
            
            // Init scale and kick out
            float scaleDuration = heartLvlView.initialHeartScaleTime;
            float minScale = 0.4f;
            float maxScale = 1;
            float targetHeightMin = 100;
            float targetHeightMax = 200;
            // Each heart first rises by a random 100 to 200 local units while growing from 0.4 to
            // full scale. It then flies to the target, shrinking back to 0.4.
            float targetY = UnityEngine.Random.Range(targetHeightMin, targetHeightMax);
            
            float elapsedTime = 0;
            while (elapsedTime < scaleDuration)
            {
                float timer = elapsedTime / scaleDuration;
                float y =
                    DG.Tweening.DOVirtual.EasedValue(0, targetY, timer, DG.Tweening.Ease.OutExpo);
                heart.localPosition = startPos + new Vector3(0, y);
                
                float scale =
                    DG.Tweening.DOVirtual.EasedValue(minScale, maxScale, timer, DG.Tweening.Ease.OutQuad);
                heart.localScale = new Vector3(scale, scale, scale);
                yield return null;
                elapsedTime += Time.deltaTime;
            }

            // Fly to the target
            startPos = heart.localPosition;
            float duration = heartLvlView.flyingHeartTime;
            elapsedTime = 0;
            while (elapsedTime < duration)
            {
                float timer = elapsedTime / duration;
                float number =
                    DG.Tweening.DOVirtual.EasedValue(0, 1, timer, DG.Tweening.Ease.InQuart);
                heart.localPosition = Vector3.Lerp(startPos, toPos, number);
                
                float scale =
                    DG.Tweening.DOVirtual.EasedValue(maxScale, minScale, timer, DG.Tweening.Ease.InQuart);
                heart.localScale = new Vector3(scale, scale, scale);
                yield return null;
                elapsedTime += Time.deltaTime;
            }
            // Snaps the heart to the target and returns it to its pool, and only then runs the
            // callback.
            heart.localPosition = toPos;
            heart.GetComponent<GameObjectPoolChild>().Release();
            doneCallback?.Invoke();
        }
        #endregion
    }
}
