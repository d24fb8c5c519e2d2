/*
 * Runs the bubble mini-game overlay: it builds a bar of weighted reward segments and bounces a
 * slider across them until the player presses stop. OnInitialize lays out one fill per bubble
 * state, starts the endless PlaySliderMovement coroutine, and then calls OnContinueGame to arm the
 * slider. The overlay fields SliderState, SliderValue, SliderSpeedMult and BubbleSize are shared
 * between the coroutine and the button handlers. OnStopButtonClick freezes the slider, highlights
 * the segment under it and reports the slider fraction through onStopButtonClick. HandleRewardGain
 * then animates the loot and grows the bubble, and OnUnload stops the coroutines and returns
 * pooled objects.
 */
using DG.Tweening;
using Miraren.Numeric;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.UI;
using Miraren.UI.MetaUI;
using Miraren.Util;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View
{
    public static class SpecialGuestBubbleMouseOverlayController
    {
        private const string FillCountDataId = "Count";
        private const string FillGraphicDataId = "Graphic";

        private const string AttemptCheckmarkId = "Checkmark";
        
        /// <summary>
        /// The stop handler and the slider coroutine both read SliderState, so moving and stopping
        /// are decided by this one overlay field.
        /// </summary>
        private const ushort SLIDERSTATE_STOPPED = 0;
        private const ushort SLIDERSTATE_MOVING = 1;

        public static void OnInitialize(
            CoreGame game, CoreGameView gameView, SpecialGuestBubbleMouseOverlay overlay,
            UnitStateBubbleMouseGame gameState)
        {
            // initialize rewards
            LootData.Chest reward = gameState.bubbleStates[0].reward;

            var uiChest = overlay.anchorReward.AddOrGetChild<UIChest>();
            uiChest.Initialize(game, gameView, reward, null);

            // reset the bubble size
            overlay.BubbleSize = 1.0f;
            overlay.rewardBubble.transform.localScale = new Vector3(overlay.BubbleSize, overlay.BubbleSize, overlay.BubbleSize);

            // initialize the bar
            float curPos = 0f;
            // Segments are laid end to end along the bar by anchors. For example, weights 0.2, 0.5
            // and 0.3 give anchor ranges 0–0.2, 0.2–0.7 and 0.7–1.0 of the bar width.
            for (int i = 0; i < gameState.bubbleStates.Count; i++)
            {
                UnitStateBubbleMouseGame.BubbleState bubbleState = gameState.bubbleStates[i];

                // get a fill from the pool
                ObjectData objData = overlay.barFillPool.Get<ObjectData>();
                RectTransform rt = objData.transform as RectTransform;

                // move to the front
                rt.SetAsFirstSibling();

                float weight = (float)bubbleState.weight;
                float newPos = curPos + weight;
                rt.anchorMin = new Vector2(curPos, rt.anchorMin.y);
                rt.anchorMax = new Vector2(newPos, rt.anchorMax.y);

                curPos += weight;

                Graphic fillGraphic = objData.GetData<Graphic>(FillGraphicDataId);
                
                // rewardTier is one-based, so tier 1 uses tierColors[0].
                int tierIndex = Mathf.Clamp((int)bubbleState.rewardTier - 1, 0, overlay.tierColors.Length);
                fillGraphic.color = overlay.tierColors[tierIndex];

                UITextInt uiText = objData.GetData<UITextInt>(FillCountDataId);
                // The count label is moved out of its fill to the pool root as the last sibling,
                // so it draws over every fill.
                uiText.transform.SetParent(overlay.barFillPool.transform, true);
                uiText.transform.SetAsLastSibling();
                uiText.SetValue((int)bubbleState.reward.dropCount.RoundToInt(), true);

                // Even segments put their label at the bottom and odd segments at the top, so
                // neighbouring labels sit on opposite sides.
                uiText.text.verticalAlignment = (i % 2 == 0) ? VerticalAlignmentOptions.Bottom : VerticalAlignmentOptions.Top;
                // The label takes the tier colour at full brightness and 0.2 saturation, which
                // gives a pale tint of that colour.
                uiText.color = ColorUtil.WithSaturation(ColorUtil.WithBrightness(overlay.tierColors[tierIndex], 1f), 0.2f);
            }

            // start slider
            overlay.StartCoroutine(PlaySliderMovement(overlay));

            // reinitialize
            OnContinueGame(overlay, gameState.speed);
        }

        public static void OnUnload(
            CoreGame game, CoreGameView gameView, SpecialGuestBubbleMouseOverlay overlay)
        {
            // Reverses OnInitialize: it frees the reward chest and every pooled fill and VFX, and
            // it ends the slider loop, which would otherwise run forever.
            overlay.anchorReward.Unload();

            overlay.barFillPool.ReleaseAll();
            overlay.bubbleVfxPool.ReleaseAll();

            overlay.StopAllCoroutines();
        }

        public static void OnStopButtonClick(
            CoreGame game, CoreGameView gameView, SpecialGuestBubbleMouseOverlay overlay)
        {
            // Clicks while the slider is already stopped are ignored until OnContinueGame sets it
            // moving again.
            if (overlay.SliderState != SLIDERSTATE_STOPPED)
            {
                AudioTrigger.PlaySound("SFX_BubbleMouseBubble");

                overlay.SliderState = SLIDERSTATE_STOPPED;

                // change image and text
                overlay.stopButton.GetComponent<Animator>().SetTrigger("Hide");

                overlay.stopButton.buttonState = ButtonState.Locked;
                overlay.stopButton.buttonText.SetText(I2.Loc.ScriptLocalization.Word.Wait);

                var unitData = game.GetUnitByTemplateId("BubbleMouseSpecialUnitData");
                if (unitData.unitState is UnitStateBubbleMouseGame)
                {
                    int shineIndex = -1;
                    UnitStateBubbleMouseGame unitState = unitData.unitState as UnitStateBubbleMouseGame;

                    SkyNum curPos = SkyNum.Zero;
                    // The shine goes on the first segment whose cumulative weight is greater than
                    // the slider fraction. With weights 0.2, 0.5 and 0.3 and a slider at 0.6, the
                    // totals are 0.2 and then 0.7, so index 1 is chosen.
                    for (int i = 0; i < unitState.bubbleStates.Count; i++)
                    {
                        UnitStateBubbleMouseGame.BubbleState state = unitState.bubbleStates[i];
                        curPos += state.weight;

                        if (overlay.SliderValue < curPos)
                        {
                            shineIndex = i;
                            break;
                        }
                    }

                    // If no cumulative total is greater than the slider value, the last segment
                    // gets the shine.
                    if (shineIndex < 0)
                    {
                        shineIndex = unitState.bubbleStates.Count - 1;
                    }

                    ObjectData barFill = overlay.barFillPool.GetActiveObject<ObjectData>(shineIndex);
                    barFill.GetData("Shine").SetActive(true);
                }

                // Listeners receive the slider fraction from 0 to 1 as it was when the slider
                // stopped.
                overlay.onStopButtonClick?.Invoke(overlay.SliderValue);
            }
        }

        public static void OnContinueGame(
            SpecialGuestBubbleMouseOverlay overlay, SkyNum speedMult)
        {
            overlay.SliderState = SLIDERSTATE_MOVING;
            overlay.SliderSpeedMult = speedMult;

            // change image and text
            overlay.stopButton.GetComponent<Animator>().SetTrigger("Display");

            overlay.stopButton.buttonState = ButtonState.Active;
            overlay.stopButton.buttonText.SetText(I2.Loc.ScriptLocalization.Word.Stop);
        }

        private static IEnumerator PlaySliderMovement(SpecialGuestBubbleMouseOverlay overlay)
        {
            // At a multiplier of 1 the slider moves 100 units per second, so one sweep across the
            // 0–100 range takes one second.
            float baseSpeed = 100f;

            float min = 0f;
            float max = 100f;

            overlay.barSlider.minValue = min;
            overlay.barSlider.maxValue = max;
            overlay.barSlider.value = Mathf.Lerp(min, max, 0.5f);
            // The slider starts at the midpoint, 50, which gives a SliderValue of 0.5.
            overlay.SliderValue = (SkyNum)(double)(overlay.barSlider.value / (max - min));

            short dir = 1;

            while (true)
            {
                yield return null;
                // Movement is applied once per frame, after that frame has finished rendering.
                yield return new WaitForEndOfFrame();

                if (overlay.SliderState == SLIDERSTATE_MOVING)
                {
                    float incrVal = baseSpeed * (float)(double)overlay.SliderSpeedMult * Time.deltaTime;

                    float targetPos = overlay.barSlider.value + (incrVal * dir);

                    // Overshoot is mirrored back off the edge, not clamped. For example, a value
                    // of 98 moving up by 5 targets 103, which becomes 97 with the direction
                    // reversed.
                    if (dir > 0 &&
                        targetPos > max)
                    {
                        dir = -1;
                        targetPos = max - (targetPos - max);
                    }
                    else if (dir < 0 &&
                        targetPos < min)
                    {
                        dir = 1;
                        // With min at 0, a target of -3 reflects to 3.
                        targetPos = min - targetPos;
                    }

                    overlay.barSlider.value = targetPos;
                    overlay.SliderValue = (SkyNum)(double)(overlay.barSlider.value / (max - min));
                }
            }
        }

        public static void SetPlayAttemptDone(
            SpecialGuestBubbleMouseOverlay overlay, int curAttempt)
        {
            // curAttempt is one-based. Values of zero or less, or past the end of attemptsData,
            // change nothing.
            if (curAttempt > 0 && curAttempt <= overlay.attemptsData.Length)
            {
                overlay.attemptsData[curAttempt - 1].GetData(AttemptCheckmarkId).SetActive(true);
            }
        }

        public static IEnumerator HandleRewardGain(
            SpecialGuestBubbleMouseOverlay overlay,
            LootData.Chest reward, LootData.Chest result, int rewardTier)
        {
            bool isLootSendDone = false;
            // The loot flies from the slider handle to the reward anchor. The last callback marks
            // the send as finished, which can happen after the receiver reports arrival.
            overlay.lootSender.Send(
                reward.specType.GetSpriteAsset(), reward.dropCount.RoundToLong(), result.dropCount.RoundToLong(),
                overlay.barSlider.handleRect.position, overlay.anchorReward.transform.position,
                () => { return overlay.lootReceiver; }, 
                false, true, null,
                () => { isLootSendDone = true; });

            bool isLootReceived = false;
            UnityEngine.Events.UnityAction onLootReceived = () => { isLootReceived = true; };
            // The listener is removed once the loot arrives, so later arrivals don't touch this
            // coroutine's flag.
            overlay.lootReceiver.onLootReceived.AddListener(onLootReceived);
            while (!isLootReceived)
            {
                yield return null;
            }
            overlay.lootReceiver.onLootReceived.RemoveListener(onLootReceived);

            // other anims
            overlay.panelAnim.SetTrigger("Shake");
            overlay.bubbleVfxPool.Get();

            // bubble size
            float sizeIncr = overlay.tierSizeMult[rewardTier - 1];
            overlay.BubbleSize += sizeIncr;
            // The grow tween runs as a separate coroutine and is not awaited, so it overlaps the
            // wait for the send to finish.
            overlay.StartCoroutine(HandleBubbleGrow(overlay, overlay.BubbleSize));

            // wait
            while (!isLootSendDone)
            {
                yield return null;
            }

            // The shown total is only updated after the send finishes, and a half-second pause
            // follows before the caller continues.
            overlay.rewardCountText.SetValue(result.dropCount.RoundToLong(), true);
            yield return new WaitForSeconds(0.5f);
        }

        private static IEnumerator HandleBubbleGrow(
            SpecialGuestBubbleMouseOverlay overlay, float targetSize)
        {
            AudioTrigger.PlaySound("SFX_BubbleMouseStop");
            // InOutBack overshoots slightly at both ends of the 0.25-second scale tween.
            DG.Tweening.Core.TweenerCore<Vector3, Vector3, DG.Tweening.Plugins.Options.VectorOptions> scaleUpTween =
                overlay.rewardBubble.transform.DOScale(targetSize, 0.25f)
                .SetEase(DG.Tweening.Ease.InOutBack)
                .Play();
            yield return scaleUpTween.WaitForCompletion();
        }
    }
}
