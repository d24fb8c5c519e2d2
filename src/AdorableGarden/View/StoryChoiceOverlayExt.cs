/*
 * Shows a two-option story choice overlay. Initialize fills the icon, emotion, title, question,
 * option labels and prices, and binds each option to its callback; OnUnload undoes this. Both show
 * coroutines run ShowTyperAndWaitForClick, which types the question when a text typer exists,
 * allows a click or touch to skip the typing, keeps the options hidden and unbound until a delay
 * passes, then polls a wait predicate on each fixed update. After that the Hide animation plays
 * and the overlay closes. ShowAndWaitForResult builds the predicate by wrapping the two callbacks,
 * while ShowAndWaitForChoice takes it from the caller.
 */
using System;
using System.Collections;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Audio;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static partial class StoryChoiceOverlayExt
    {
        /// <summary>
        /// Seconds between typed characters of the question.
        /// </summary>
        const float PRINT_DELAY = 0.02f;
        /// <summary>
        /// Seconds after typing ends before the options get their listeners.
        /// </summary>
        const float BUTTON_BLOCK_DURATION = 1.5f;

        public static void Initialize(BaseGame game, BaseGameView gameView,
            StoryChoiceOverlay overlay, StoryChoiceOverlay.StoryChoiceData data)
        {
            // Initialize resources
            overlay.resources?.Initialize(game, gameView);

            // Initialize icon with pre-rendered image
            if (overlay.iconAnchor != null)
            {
                RenderObjectToUIUtil.RenderUnit(game, gameView, overlay.iconAnchor, data.unitTemplateId);
            }

            overlay.emotions?.Play(data.emotion);
            
            // Set question
            overlay.title?.SetText(data.title);
            // With a typer the question starts empty and is typed in later by
            // ShowTyperAndWaitForClick.
            if (overlay.textTyper == null)
                overlay.question?.SetText(data.question);
            else
                overlay.question?.SetText("");

            // Set option texts
            overlay.optionA?.buttonText?.SetText($"A. {data.optionA}");
            overlay.optionB?.buttonText?.SetText($"B. {data.optionB}");

            // Setup price displays
            SetupPriceDisplay(game, gameView, overlay.priceCostInfoA, data.priceA);
            SetupPriceDisplay(game, gameView, overlay.priceCostInfoB, data.priceB);

            // Hook up button actions
            overlay.optionA?.onClick.RemoveAllListeners();
            // Clearing first keeps a reused overlay from firing the callbacks of an earlier
            // choice.
            overlay.optionB?.onClick.RemoveAllListeners();
            // The listener binds whatever delegate data.callbackA holds at this moment, so any
            // wrapper must be set on data before Initialize runs.
            overlay.optionA?.onClick.AddListener(data.callbackA.Invoke);
            overlay.optionB?.onClick.AddListener(data.callbackB.Invoke);
        }

        /// <summary>
        /// Blanks the question and resets the emotion to None, so a reused overlay shows nothing
        /// from the last choice.
        /// </summary>
        public static void OnUnload(StoryChoiceOverlay overlay)
        {
            overlay.resources?.Unload();

            overlay.optionA?.onClick.RemoveAllListeners();
            overlay.optionB?.onClick.RemoveAllListeners();

            overlay.priceCostInfoA?.Unload();
            overlay.priceCostInfoB?.Unload();

            overlay.question?.SetText("");
            overlay.iconAnchor?.Unload();
            
            overlay.emotions?.Play(DialogEmotions.None);
            
            if (overlay.textTyper != null)
            {
                overlay.textTyper.CharacterPrinted.RemoveAllListeners();
            }
        }

        public static IEnumerator ShowAndWaitForResult(BaseGame game, BaseGameView gameView,
            StoryChoiceOverlay overlay, StoryChoiceOverlay.StoryChoiceData data)
        {
            // Both wrappers capture this flag; the first option click sets it false and ends the
            // wait.
            bool isWaitingResult = true;
            
            var originalCallbackA = data.callbackA;
            // The original callback runs before the flag changes, so its work is done before the
            // overlay starts hiding.
            data.callbackA = () => 
            {
                originalCallbackA?.Invoke();
                isWaitingResult = false;
            };
            
            var originalCallbackB = data.callbackB;
            data.callbackB = () => 
            {
                originalCallbackB?.Invoke();
                isWaitingResult = false;
            };
            
            yield return ShowTyperAndWaitForClick(game, gameView, overlay, data, () => isWaitingResult);
            
            // Hide is triggered only after a choice, and RequestClose waits until the animator
            // reaches a state tagged IsHidden.
            overlay.animator.SetTrigger("Hide");
            yield return ViewAnimUtil.WaitForAnimStateTag(overlay.animator, "IsHidden");

            overlay.RequestClose();
        }

        /// <summary>
        /// Follows the same flow as ShowAndWaitForResult, but the caller owns the wait predicate
        /// and data's callbacks are bound unchanged.
        /// </summary>
        public static IEnumerator ShowAndWaitForChoice(
            BaseGame game, BaseGameView gameView,
            StoryChoiceOverlay overlay, StoryChoiceOverlay.StoryChoiceData data,
            Func<bool> isWaiting)
        {
            yield return ShowTyperAndWaitForClick(game, gameView, overlay, data, isWaiting);

            overlay.animator.SetTrigger("Hide");
            yield return ViewAnimUtil.WaitForAnimStateTag(overlay.animator, "IsHidden");

            overlay.RequestClose();
        }

        static IEnumerator ShowTyperAndWaitForClick(
            BaseGame game, BaseGameView gameView,
            StoryChoiceOverlay overlay, StoryChoiceOverlay.StoryChoiceData data,
            Func<bool> isWaiting)
        {
            bool hasTypedText = overlay.textTyper != null;

            // Initialize binds the options first; with a typer they are unbound and hidden again,
            // so nothing can be chosen during typing.
            overlay.Initialize(game, gameView, data);
            
            if (hasTypedText)
            {
                overlay.optionA?.onClick.RemoveAllListeners();
                overlay.optionB?.onClick.RemoveAllListeners();
                
                overlay.optionA?.gameObject.SetActive(false);
                overlay.optionB?.gameObject.SetActive(false);
            }

            overlay.animator.SetTrigger("Display");

            if (hasTypedText)
            {
                // Each printed character is forwarded to the vocalise player, and the voice config
                // is reset before typing begins.
                overlay.textTyper.CharacterPrinted.AddListener(VocalisePlayer.OnCharacterPrinted);
                data.voice.Reset();
                
                string questionText = data.question;
                overlay.textTyper.TypeText(questionText, delay: PRINT_DELAY);

                while (overlay.textTyper.IsTyping)
                {
                    // A left click or a new first touch skips the rest of the typing; the loop
                    // still waits until IsTyping turns false.
                    if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
                    {
                        overlay.textTyper.Skip();
                    }
                    yield return new WaitForFixedUpdate();
                }

                // Stops the voice and removes the listener, so later printing on this typer makes
                // no sound.
                VocalisePlayerExt.Stop();
                overlay.textTyper.CharacterPrinted.RemoveListener(VocalisePlayer.OnCharacterPrinted);
                
                overlay.optionA?.gameObject.SetActive(true);
                overlay.optionB?.gameObject.SetActive(true);
                overlay.animator.SetTrigger("DisplayBtns");
            }

            if (hasTypedText)
            {
                // Only the typed path waits; without a typer the listeners from Initialize stay
                // bound from the start.
                yield return new WaitForSeconds(BUTTON_BLOCK_DURATION);
                overlay.optionA?.onClick.AddListener(data.callbackA.Invoke);
                overlay.optionB?.onClick.AddListener(data.callbackB.Invoke);
            }
            
            // A predicate that never turns false keeps the coroutine here indefinitely.
            while (isWaiting())
            {
                yield return new WaitForFixedUpdate();
            }
        }
        
        private static void SetupPriceDisplay(BaseGame game, BaseGameView gameView, UIChestInfo costInfo, LootChest price)
        {
            if (costInfo == null) return;

            // A null price is shown as an empty LootChest.
            costInfo.Initialize(game, gameView, price ?? new LootChest());
        }
    }
}
