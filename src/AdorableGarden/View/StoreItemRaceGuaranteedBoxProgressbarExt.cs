/*
 * Shows progress toward the race event's guaranteed reward in the store as a key bar. The bar
 * animates when the count changes, and a claim button appears once the count reaches the total
 * needed. Initialize sets the bar's maximum and the reward panel. UpdateKeysCount then starts a
 * coroutine that waits for the store to be the front overlay before animating; box-opened progress
 * events restart it. The claim click raises the view's claim event only when progress is complete.
 */
#region __ USING DIRECTIVES __

using System.Collections;
using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using Miraren.View;
using UnityEngine;

#endregion

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Custom view class.
    /// </summary>
    public static class StoreItemRaceGuaranteedBoxProgressbarExt
    {
        #region __ METHODS __

        public static void Initialize(BaseGame game, BaseGameView gameView,
            StoreItemRaceGuaranteedBoxProgressbar progressBar)
        {
            // The claim button starts hidden; only the animation coroutine shows it again, once
            // progress is full.
            progressBar.ClaimKeysButton?.gameObject.SetActive(false);

            var raceEvent = LiveEventController.GetActiveLiveEventController() as RaceLiveEventController;
            if (raceEvent == null)
            {
                // The log includes the saved event id, or "null" when there is none, and the bar
                // is hidden.
                string savedEventId = game?.liveEventManager?.eventId ?? "null";
                SkyDebug.LogError("[StoreItemRaceGuaranteedBoxProgressbarExt].Initialize liveEvent is null (savedEventId=" + savedEventId + ")");
                if (progressBar != null)
                {
                    progressBar.gameObject.SetActive(false);
                }
                return;
            }

            int maxBoxes = RaceGardenAISubControllerExt.GetTotalBoxesNeededToClaimGuaranteedReward(game);
            int curBoxes = RaceGardenAISubControllerExt.GetCurProgressToClaimGuaranteedReward(game);
            
            // The bar is set directly only when its maximum differs from the required total, as on
            // first setup; otherwise its current value stays for the coroutine to animate from.
            if (progressBar.KeysBar.GetMaxValue(0) != maxBoxes)
            {
                progressBar.KeysBar.UpdateMaxValue(maxBoxes);
                progressBar.KeysBar.UpdateValue(0, curBoxes);
                progressBar.KeysCountText.SetText($"{curBoxes}/{maxBoxes}");
            }

            if (progressBar != null)
            {
                progressBar.KeyRewardsPanel.Initialize(game, gameView, raceEvent.GetFeaturedGuaranteedReward(game));
            }

            UpdateKeysCount(game, gameView, progressBar);
        }

        public static void OnDestroy(BaseGame game, BaseGameView gameView,
            StoreItemRaceGuaranteedBoxProgressbar progressBar)
        {
        }

        public static void OnClaimButtonClick(BaseGame game, BaseGameView gameView,
            StoreItemRaceGuaranteedBoxProgressbar progressBar)
        {
            if (game == null)
            {
                SkyDebug.LogError("[StoreItemRaceGuaranteedBoxProgressbarExt].OnClaimButtonClick game is null (Progressbar.Initialize did not complete)");
                return;
            }
            // The button is hidden before progress is rechecked, so a second tap cannot raise the
            // claim again; if progress falls short it stays hidden.
            progressBar.ClaimKeysButton?.gameObject.SetActive(false);

            int maxBoxes = RaceGardenAISubControllerExt.GetTotalBoxesNeededToClaimGuaranteedReward(game);
            int curBoxes = RaceGardenAISubControllerExt.GetCurProgressToClaimGuaranteedReward(game);
            if (curBoxes < maxBoxes)
                return;

            gameView.ViewEventGuaranteedKeysClaimClicked?.Invoke(EventDataPool.instance.GetViewEventGuaranteedKeysClaimClickedData());
        }

        public static void OnModelEventFeaturedLootBoxOpenedGuaranteedProgress(BaseGame game, BaseGameView gameView,
            StoreItemRaceGuaranteedBoxProgressbar progressBar, ModelEventFeaturedLootBoxOpenedGuaranteedProgressData data)
        {
            UpdateKeysCount(game, gameView, progressBar);
        }

        #endregion

        #region __ Aux Rate boxes Count __

        public static void UpdateKeysCount(BaseGame game, BaseGameView gameView,
            StoreItemRaceGuaranteedBoxProgressbar progressBar)
        {
            if (progressBar == null)
            {
                return;
            }
            // Any running animation is stopped first, so one coroutine at most drives the bar; the
            // new handle is stored for the next call to stop.
            if (progressBar.ShowingProgress != null)
            {
                progressBar.StopCoroutine(progressBar.ShowingProgress);
            }

            progressBar.ShowingProgress = progressBar.StartCoroutine(HandleProgressbarIncrement(game, gameView, progressBar));
        }

        private static IEnumerator HandleProgressbarIncrement(
            BaseGame game, BaseGameView gameView, StoreItemRaceGuaranteedBoxProgressbar progressBar)
        {
            if (LiveEventController.GetActiveLiveEventController() is not RaceLiveEventController raceEvent)
            {
                yield break;
            }

            // Both values are read once; later changes are picked up only when the next
            // UpdateKeysCount restarts this coroutine.
            int maxValue = RaceGardenAISubControllerExt.GetTotalBoxesNeededToClaimGuaranteedReward(game);
            int currentValue = RaceGardenAISubControllerExt.GetCurProgressToClaimGuaranteedReward(game);

            var overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            // Waits until StoreView is the front overlay, then pauses 0.2 s. It loops if another
            // overlay came to the front during the pause, so the animation plays only while the
            // store is in front.
            do
            {
                yield return new WaitWhile(() => { return overlaySubView.GetFrontOverlay() is not StoreView; });
                yield return new WaitForSeconds(0.2f);
            } while (overlaySubView.GetFrontOverlay() is not StoreView);

            int oldValue = progressBar.KeysBar.GetValue(0);
            // A bar value above current progress means the count started over. For example, bar 10
            // with progress 2 snaps to 0 and shows 0/max, pauses, then animates up to 2.
            if (oldValue > currentValue)
            {
                progressBar.KeysCountText.SetText($"0/{maxValue}");
                progressBar.KeysBar.UpdateValue(0, 0);
                yield return new WaitForSeconds(0.2f);
            }

            if (progressBar.KeysBar.GetValue(0) != currentValue)
            {
                progressBar.KeysCountText?.SetText(new Miraren.Localize.StringParamLoc("{0}/{1}", currentValue, maxValue));
                progressBar.KeysBar.UpdateValue(0, currentValue, false);
                
                // The claim button can appear only after the bar's ease completes.
                yield return progressBar.StartCoroutine(progressBar.KeysBar.WaitForEaseComplete(null));
            }

            if (currentValue >= maxValue)
            {
                progressBar.ClaimKeysButton?.gameObject.SetActive(true);
            }
        }

        #endregion
    }
}
