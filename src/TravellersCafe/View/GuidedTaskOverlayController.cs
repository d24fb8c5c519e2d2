/*
 * Runs the guided-task overlay. It shows a task's icon, description, progress and reward, and
 * labels its button as Claim, Complete or Go. IsPlayingCompleteAnim on the overlay links the
 * completion animation and WaitToShowNewTask: the wait holds until the flag clears, then swaps in
 * the next task. Opening on a complete task starts that animation, and new-task and progress
 * events restart the wait. The button either asks the game view to complete the task, or sends the
 * player to it and closes the overlay.
 */
using System.Collections;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using DG.Tweening;
using Miraren.TravellersCafe.Model;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public static class GuidedTaskOverlayController
    {
        public static void Initialize(CoreGame game, CoreGameView gameView, GuidedTaskOverlay overlay, GuidedTask guidedTask)
        {
            // A null task unloads the overlay rather than showing empty data.
            if (guidedTask == null)
            {
                overlay.Unload();
                return;
            }
            // Cleared on every initialize so a leftover flag cannot hold up WaitToShowNewTask.
            overlay.IsPlayingCompleteAnim = false;

            var guidedTaskController = GuidedTaskController.GetGuidedTaskController(guidedTask);
            guidedTaskController.SetIcon(game, gameView, guidedTask, overlay.anchorIcon);
            
            bool isSupportInfoButton = guidedTaskController.IsSupportInfoButton(guidedTask);
            // The info button is shown only for task types whose controller supports it.
            overlay.taskInfoButton.gameObject.SetActive(isSupportInfoButton);

            overlay.descText.SetText(guidedTaskController.GetDescription(game, guidedTask));

            overlay.progressBar.UpdateMaxValue(0, guidedTask.maxProgress);
            overlay.progressBar.UpdateValue(0, guidedTask.progress);
            // Indices 0 and 1 fill the two values of the progress text, for example 3 and 5 for a
            // task at 3 of 5.
            overlay.progressText.SetMultiValue(0, guidedTask.progress);
            overlay.progressText.SetMultiValue(1, guidedTask.maxProgress);

            var reward = guidedTask.reward;
            if (reward != null)
            {
                overlay.rewardPanel.SetActive(true);
                // AddOrGetChild reuses the existing chest on re-initialize instead of adding
                // another.
                var chestView = overlay.anchorReward.AddOrGetChild<UIChest>();
                chestView.Initialize(game, gameView, reward);
            }
            else
            {
                overlay.rewardPanel.SetActive(false);
            }

            // A complete task shows the claim background, labelled Claim if there is a reward and
            // Complete if not; an incomplete task shows the go background labelled Go.
            if (guidedTask.IsComplete(game))
            {
                overlay.goBackground.gameObject.SetActive(false);
                overlay.claimBackground.gameObject.SetActive(true);
                
                if (reward != null)
                {
                    overlay.button.buttonText.SetText(I2.Loc.ScriptLocalization.Word.Claim);    
                }
                else
                {
                    overlay.button.buttonText.SetText(I2.Loc.ScriptLocalization.Word.Complete);
                }
            }
            else
            {
                overlay.goBackground.gameObject.SetActive(true);
                overlay.claimBackground.gameObject.SetActive(false);
                overlay.button.buttonText.SetText(I2.Loc.ScriptLocalization.Word.Go);
            }
        }

        public static void Unload(CoreGame game, CoreGameView gameView, GuidedTaskOverlay overlay)
        {
            overlay.anchorIcon.Unload();
            overlay.anchorReward.Unload();
        }

        public static void OnOpened(CoreGame game, CoreGameView gameView, GuidedTaskOverlay overlay)
        {
            var guidedTask = overlay.GuidedTask;
            // The completion animation plays only if the task is already complete when the overlay
            // opens; other coroutines on the overlay are stopped first.
            if (guidedTask.IsComplete(game))
            {
                overlay.StopAllCoroutines();
                overlay.StartCoroutine(PlayTaskCompleteAnimation(gameView, overlay, guidedTask));
            }
        }

        public static void OnButtonClick(CoreGame game, CoreGameView gameView, GuidedTaskOverlay overlay)
        {
            // A complete task sends a completion request to the game view and the overlay stays
            // open; an incomplete task jumps to its goal and closes the overlay.
            if (overlay.GuidedTask.IsComplete(game))
            {
                gameView.OnViewEventGuidedTaskCompleteRequested(EventDataPool.instance.GetViewEventGuidedTaskCompleteRequestedData(overlay.GuidedTask));
            }
            else
            {
                GuidedTaskController.GetGuidedTaskController(overlay.GuidedTask).GoTo(game, gameView, overlay.GuidedTask);
                overlay.Close();
            }
        }

        public static void OnTaskInfoButtonClick(CoreGame game, CoreGameView gameView, GuidedTaskOverlay overlay)
        {
            GuidedTaskController.GetGuidedTaskController(overlay.GuidedTask).OnInfoButtonClick(game, gameView, overlay.GuidedTask);
        }

        /// <summary>
        /// Sets the flag, fires the Complete trigger, then waits up to 1.5 seconds of Time.time. It
        /// ends early on a left click or if the flag is cleared elsewhere, such as by Initialize.
        /// The flag is cleared on every exit, which releases WaitToShowNewTask.
        /// </summary>
        public static IEnumerator PlayTaskCompleteAnimation(CoreGameView gameView, GuidedTaskOverlay overlay, GuidedTask guidedTask)
        {
            SkyDebug.Log($"[{nameof(GuidedTaskOverlayController)}] Start Task Complete animation", overlay);
            overlay.IsPlayingCompleteAnim = true;

            overlay.anim.SetTrigger("Complete");
            float waitTillTime = Time.time + 1.5f;
            while (Time.time < waitTillTime && overlay.IsPlayingCompleteAnim)
            {
                // Because the click check comes after the yield, a click in the frame the
                // animation started does not end it.
                yield return null;

                if (Input.GetMouseButtonDown(0))
                {
                    overlay.IsPlayingCompleteAnim = false;
                    break;
                }
            }
            
            overlay.IsPlayingCompleteAnim = false;
        }

        public static void OnModelEventNewGuidedTask(CoreGame game, CoreGameView gameView, GuidedTaskOverlay overlay, ModelEventNewGuidedTaskData eventData)
        {
            // Any earlier coroutine on the overlay is stopped before the new wait begins; the
            // progress event below does the same.
            overlay.StopAllCoroutines();
            overlay.StartCoroutine(WaitToShowNewTask(game, gameView, overlay, eventData.guidedTask));
        }

        public static void OnModelEventGuidedTaskProgress(CoreGame game, CoreGameView gameView, GuidedTaskOverlay overlay, ModelEventGuidedTaskProgressData eventData)
        {
            overlay.StopAllCoroutines();
            overlay.StartCoroutine(WaitToShowNewTask(game, gameView, overlay, eventData.guidedTask));
        }

        /// <summary>
        /// Checks the flag once per frame until it is false. Then it closes on a null task, or
        /// re-initializes with the new task and fires NewTask, plus Complete if that task is
        /// already done.
        /// </summary>
        private static IEnumerator WaitToShowNewTask(CoreGame game, CoreGameView gameView, GuidedTaskOverlay overlay, GuidedTask guidedTask)
        {
            while (overlay.IsPlayingCompleteAnim)
            {
                yield return null;
            }

            if (guidedTask == null)
            {
                overlay.Close();
                yield break;
            }
            
            overlay.Initialize(game, gameView, guidedTask);
            overlay.anim.SetTrigger("NewTask");

            if (guidedTask.IsComplete(game))
            {
                // This Complete trigger does not set IsPlayingCompleteAnim, unlike
                // PlayTaskCompleteAnimation, so later events are not held back.
                overlay.anim.SetTrigger("Complete");
            }
        }
        
    }
}
