/*
 * Drives the promote button in one of two modes, chosen by whether the game reports a promote max
 * energy above zero. With a limit, the guest bar shows energy out of max plus a refill or
 * auto-promote countdown; without one, the promote progress bar and an auto-promote panel are
 * used. A coroutine started in OnInitialize draws the bar: resource events only write
 * PrevPromoteValue and TargetPromoteValue, and the coroutine redraws on its next frame.
 * Guest-queued events either spawn a pooled particle at the room camera or float a queue-full
 * message.
 */
using System;
using System.Collections;
using I2.Loc;
using Miraren.UI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.Util;
using TMPro;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public static class PromoteButtonViewController
    {
        public static void OnInitialize(
            CoreGameView gameView,
            CoreGame game,
            PromoteButtonView buttonView)
        {
            // The canvas camera is cached so OnModelEventGuestQueued can move particle positions
            // from UI space to the room camera.
            buttonView.RenderCam = buttonView.GetCanvas().worldCamera;
                
            bool isHaveEnergyLimit = IsHaveEnergyLimit(game);
            buttonView.guestBarContainer.SetActive(isHaveEnergyLimit);

            int promoteValue = (int)game.GetResourceCount(SpecType.ResourcePromote);
            UpdateProgressBar(game,buttonView, promoteValue);

            // An earlier loop is stopped so re-initializing never leaves two coroutines writing
            // the bar; both values start equal, so the new loop draws nothing until an event moves
            // the target.
            if (buttonView.ProgressBarCoroutine != null)
            {
                buttonView.StopCoroutine(buttonView.ProgressBarCoroutine);
            }
            buttonView.PrevPromoteValue = promoteValue;
            buttonView.TargetPromoteValue = promoteValue;
            buttonView.ProgressBarCoroutine = buttonView.StartCoroutine(HandlePromoteProgressBar(game, buttonView));
        }

        public static void OnUpdateFourFPS(
            CoreGameView gameView,
            CoreGame game,
            PromoteButtonView buttonView)
        {
            int maxEnergy = game.GetPromoteMaxEnergy();
            
            bool isHaveEnergyLimit = maxEnergy > 0;
            float watchAdSecLeft = game.GetWatchAdAutoPromoteSecLeft();
            bool isDoingAutoPromote = watchAdSecLeft > 0;

            if (isHaveEnergyLimit)
            {
                int energy = game.GetPromoteEnergy();
                
                //Update Energy Countdown
                if (isDoingAutoPromote)
                {
                    // A running auto-promote countdown takes precedence; otherwise the refill
                    // countdown shows only while energy is below max and the next-energy time is
                    // positive.
                    buttonView.guestBarTimer.gameObject.SetActive(true);
                    buttonView.guestBarTimer.SetTimeSpan(TimeSpan.FromSeconds(watchAdSecLeft));                    
                }
                else
                {
                    int sec = game.GetPromoteNextEnergySec();
                    if (energy < maxEnergy && sec > 0)
                    {
                        buttonView.guestBarTimer.gameObject.SetActive(true);
                        buttonView.guestBarTimer.SetTimeSpan(TimeSpan.FromSeconds(sec));
                    }
                    else
                    {
                        buttonView.guestBarTimer.gameObject.SetActive(false);
                    }
                }
                
                buttonView.guestCountText.SetMultiValue(0, energy);
                buttonView.guestCountText.SetMultiValue(1, maxEnergy);
            }
            else
            {
                //handle if need reset bar
                if (buttonView.autoPromotePanel.activeSelf != isDoingAutoPromote)
                {
                    // The panel's visibility still reflects the previous pass, so a mismatch means
                    // auto-promote just started or ended; the bar is redrawn then because
                    // UpdateProgressBar decides visibility of a zero value by auto-promote state.
                    // E.g. value 0 with auto-promote just over: the panel is still active, and the
                    // redraw hides the bar.
                    int promoteValue = (int)game.GetResourceCount(SpecType.ResourcePromote);
                    UpdateProgressBar(game,buttonView, promoteValue);
                }

                //Update Auto Promote Timer
                if (isDoingAutoPromote)
                {
                    buttonView.autoPromotePanel.SetActive(true);
                    buttonView.autoPromoteTimer.SetTimeSpan(TimeSpan.FromSeconds(watchAdSecLeft));
                }
                else
                {
                    buttonView.autoPromotePanel.SetActive(false);
                }
            }
            

        }

        public static void OnModelEventResourceUpdated(
            CoreGameView gameView,
            CoreGame game,
            PromoteButtonView buttonView,
            ModelEventResourceUpdatedData eventData)
        {
            // Only promote changes are recorded; the coroutine compares the two values on its next
            // frame.
            if (eventData.specType == SpecType.ResourcePromote)
            {
                buttonView.PrevPromoteValue = eventData.oldValue;
                buttonView.TargetPromoteValue = eventData.newValue;
            }
        }
        
        public static void OnModelEventPromoteStateChanged(
            CoreGameView gameView,
            CoreGame game,
            PromoteButtonView buttonView,
            ModelEventPromoteStateChangedData eventData)
        {
            // On unlock the pooled particles are released before the button container is shown;
            // while locked the container stays hidden.
            if (eventData.isLocked == false /*unlocked*/)
            {
                //Release all vfx
                buttonView.vfxPool.ReleaseAll();
            }
            
            buttonView.buttonContainer.gameObject.SetActive(!eventData.isLocked);
        }

        public static void OnModelEventGuestQueued(
            CoreGameView gameView,
            CoreGame game,
            PromoteButtonView buttonView,
            ModelEventGuestQueuedData eventData)
        {
            // Particles fire for a newly queued guest or any non-manual promote; a manual promote
            // that queued nobody shows the queue-full text instead, unless auto-promote is
            // running.
            if (eventData.isNewGuestQueued || !eventData.isManualPromote)
            {
                if (buttonView.vfxPool.gameObject.activeInHierarchy)
                {
                    var vfx = buttonView.vfxPool.Get<ParticleSystem>();
                    var shape = vfx.shape;
                    var rot = shape.rotation;
                    // Random.Range with ints excludes the upper bound, so the z rotation is a
                    // whole number from 20 to 114.
                    shape.rotation = new Vector3(rot.x, rot.y, UnityEngine.Random.Range(20, +115));

                    Camera toCam = gameView.GetSubView<RoomsSubView>().roomScroller.roomCamera;
                    // The particle's offset from the UI camera becomes its local position under
                    // the room camera, so it appears at the same spot relative to that camera.
                    var toLocalPosition = vfx.transform.position - buttonView.RenderCam.transform.position;
                    vfx.transform.SetParent(toCam.transform, false);
                    vfx.transform.localPosition = toLocalPosition;
                }
            }
            //try to show "Queue is full" if player button to promote and can't auto promote
            else if (game.GetWatchAdAutoPromoteSecLeft() <= 0f/*not doing auto promote*/)
            {
                UIUtil.AddFloatingText(ScriptLocalization.Promote.QueueFull, 1.5f, 1f, buttonView.button.transform.position);
            }
        }
        
        private static IEnumerator HandlePromoteProgressBar(
            CoreGame game,
            PromoteButtonView buttonView)
        {
            while (true)
            {
                // Every frame the target is copied into the previous value. A drop, e.g. 8 to 2,
                // counts as a reset: the bar shows promoteMaxValue for 0.15 s, then 0 for 0.15 s,
                // then the current target. The loop has no exit and ends only through
                // StopCoroutine or when the button object is disabled or destroyed.
                bool isNeedUpdate = buttonView.PrevPromoteValue != buttonView.TargetPromoteValue;
                bool isReset = buttonView.TargetPromoteValue < buttonView.PrevPromoteValue;
                buttonView.PrevPromoteValue = buttonView.TargetPromoteValue;
                if (isReset)
                {
                    int maxValue = (int)CoreGameSettings.GetSettings().promoteMaxValue;
                    UpdateProgressBar(game,buttonView, maxValue);
                    yield return new WaitForSeconds(0.15f);
                    
                    UpdateProgressBar(game,buttonView, 0);
                    yield return new WaitForSeconds(0.15f);
                }

                if (isNeedUpdate)
                {
                    UpdateProgressBar(game,buttonView, buttonView.TargetPromoteValue);
                }

                yield return null;
            }
        }

        /// <summary>
        /// Picks the bar for the current mode and sets its maximum to promoteMaxValue and its
        /// value; visibility is only managed without an energy limit, where a value of zero or less
        /// hides the bar unless auto-promote is running.
        /// </summary>
        private static void UpdateProgressBar(
            CoreGame game,
            PromoteButtonView buttonView,
            long promoteValue)
        {           
            CoreGameSettings staticSettings = CoreGameSettings.GetSettings();

            UIFillBarMulti progressBar = GetPromoteProgressBar(game, buttonView);
            if (!IsHaveEnergyLimit(game))
            {
                if (promoteValue <= 0)
                {
                    if (game.GetWatchAdAutoPromoteSecLeft() > 0f/*doing auto promote*/)
                    {
                        progressBar.gameObject.SetActive(true);
                    }
                    else
                    {
                        progressBar.gameObject.SetActive(false);
                    }
                }
                else
                {
                    progressBar.gameObject.SetActive(true);
                }
            }

            progressBar.UpdateMaxValue(0, staticSettings.promoteMaxValue, true);
            progressBar.UpdateValue(0, promoteValue, true);
        }
        
        private static UIFillBarMulti GetPromoteProgressBar(CoreGame game, PromoteButtonView buttonView)
        {
            // Without an energy limit the main progress bar is used, otherwise the guest bar.
            if (!IsHaveEnergyLimit(game))
            {
                return buttonView.progressBar;
            }

            return buttonView.guestBarProgress;
        }

        private static bool IsHaveEnergyLimit(CoreGame game)
        {
            return game.GetPromoteMaxEnergy() > 0;
        }
    }
}
