using System.Collections;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// All rating state is static and shared, so each Initialize call resets it for the view being
    /// opened and the last opened view owns the cascade.
    /// </summary>
    public static class RateUsViewExt
    {
        // Star count from which the Rate button sends the player to the store.
        public const int STORE_MIN_STARS = 4;

        // Asset Bundle
        public const string PREFAB_BUNDLE = "meta/rateus/prefabs";

        // The rating the player has chosen; starts at 0 until they pick a star.
        public static int SelectedStars { get; private set; }

        /// <summary>
        /// Handle of the running star cascade, kept so a new cascade or a "Reset" event can stop it
        /// first.
        /// </summary>
        private static Coroutine cascadeCoroutine_ = null;
        /// <summary>
        /// One flag per star for whether it is shown filled, so a cascade only animates stars whose
        /// state changes.
        /// </summary>
        private static bool[] filledStars_ = null;

        // Whether the player has tapped any star themselves. Once they have, the
        // prompt animation's events are ignored and the cascade is driven by the
        // star buttons only.
        private static bool manualPicked_ = false;

        // The platform-specific Rate Us prefab.
        public static string GetPrefabName()
        {
            return Application.platform == RuntimePlatform.IPhonePlayer
                ? "RateUsView_iOS"
                : "RateUsView";
        }

        public static void Initialize(BaseGame game, BaseGameView gameView, RateUsView rateUsView)
        {
            rateUsView.avatarYouInfo.Initialize(game, gameView, "AvatarYouUnitTemplate");
            rateUsView.avatarPartnerInfo.Initialize(game, gameView, "AvatarPartnerUnitTemplate");

            // With no stars the Rate button goes straight to the store, so it is shown at once and
            // the rating state below is not reset.
            if (IsStarlessLayout(rateUsView))
            {
                if (rateUsView.rateButton != null)
                    rateUsView.rateButton.gameObject.SetActive(true);
                return;
            }

            // Reset the shared state for this opening; with no stars array the flags array is
            // empty.
            SelectedStars = 0;
            cascadeCoroutine_ = null;
            filledStars_ = new bool[rateUsView.stars != null ? rateUsView.stars.Length : 0];
            manualPicked_ = false;

            var rateButtonAnimator = rateUsView.rateButtonAnimator;
            if (rateButtonAnimator != null)
            {
                // Start in the resting Static state (like the star buttons).
                rateButtonAnimator.Play("Static", 0, 0f);
            }
            else
            {
                Debug.LogError("Rate Us Rate button is missing its Animator.");
            }

            var ratingAnimator = rateUsView.ratingAnimator;
            if (ratingAnimator == null || ratingAnimator.runtimeAnimatorController == null)
            {
                Debug.LogError("Rate Us rating animation is missing its Animator or controller.");
                return;
            }

            ratingAnimator.enabled = true;
            // Unscaled-time animation keeps the prompt running while the game is
            // paused; the explicit Update evaluates the first frame immediately.
            ratingAnimator.updateMode = AnimatorUpdateMode.UnscaledTime;
            // Rebind returns the animator to its default state, so reopening the dialog restarts
            // the prompt from the start.
            ratingAnimator.Rebind();
            ratingAnimator.Update(0f);

            var animEvent = ratingAnimator.GetComponent<AnimEvent>();
            if (animEvent != null)
            {
                // Clear first so reopening the dialog does not stack handlers that would run the
                // cascade twice per event.
                animEvent.onEvent.RemoveAllListeners();
                animEvent.onEvent.AddListener((eventName) => OnPromptEvent(rateUsView, eventName));
            }
            else
            {
                Debug.LogError("Rate Us rating animation is missing its AnimEvent.");
            }

            // The low/high rating buttons stay hidden until a rating below STORE_MIN_STARS is
            // confirmed with Rate.
            if (rateUsView.lowRatingButton != null)
                rateUsView.lowRatingButton.gameObject.SetActive(false);
            if (rateUsView.highRatingButton != null)
                rateUsView.highRatingButton.gameObject.SetActive(false);

            if (rateUsView.rateButton != null)
            {
                rateUsView.rateButton.gameObject.SetActive(true);
                // Visible but inactive until a star is picked; OnStarPicked activates it.
                rateUsView.rateButton.buttonState = ButtonState.DEACTIVE;
            }

            InitializeStarButtons(rateUsView);
        }

        // "Not now" - close the prompt without rating or responding.
        public static void OnSkipButtonClick(RateUsView view)
        {
            view.OnCloseButtonClick();
        }

        // Route the player to feedback instead of the store.
        public static void OnFeedbackButtonClick(RateUsView view)
        {
            view.OnFeedback?.Invoke();
            view.RequestClose();
        }

        // "Rate Us": at 4+ stars send the player to the store, otherwise show the
        // low/high rating buttons. Does nothing until the player has rated.
        public static void OnRateButtonClick(RateUsView view)
        {
            // Checked before the zero-stars guard: a starless layout has no rating and must still
            // reach the store.
            if (IsStarlessLayout(view) || SelectedStars >= STORE_MIN_STARS)
            {
                view.OnStore?.Invoke();
                view.RequestClose();
                return;
            }

            // No star picked yet; 0 is below STORE_MIN_STARS, so without this the low/high buttons
            // would show.
            if (SelectedStars == 0) return;

            view.rateButton.gameObject.SetActive(false);
            view.lowRatingButton.gameObject.SetActive(true);
            view.highRatingButton.gameObject.SetActive(true);
        }

        private static bool IsStarlessLayout(RateUsView view)
        {
            return view.stars == null || view.stars.Length == 0;
        }

        private static void InitializeStarButtons(RateUsView rateUsView)
        {
            if (rateUsView.stars == null) return;

            for (int i = 0; i < rateUsView.stars.Length; i++)
            {
                var star = rateUsView.stars[i];
                if (star == null) continue;

                var image = star.GetComponent<Graphic>();
                if (image != null)
                    image.raycastTarget = true;

                var button = star.GetComponent<UIButton>();
                if (button == null)
                {
                    Debug.LogError("Rate Us star " + star.name + " is missing its UIButton.");
                    continue;
                }

                // Copy into a local so each listener keeps its own count; capturing i would give
                // every button the value i has after the loop.
                int starCount = i + 1;
                button.buttonState = ButtonState.ACTIVE;
                // Clear listeners left from an earlier opening before adding this one.
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(() => OnStarPicked(rateUsView, starCount));
            }
        }

        // The player has rated: store the star count, enable the Rate button and
        // take over the cascade from the prompt animation.
        private static void OnStarPicked(RateUsView rateUsView, int starCount)
        {
            SelectedStars = starCount;

            if (rateUsView.rateButton != null)
                rateUsView.rateButton.buttonState = ButtonState.ACTIVE;

            // Only the first pick takes over from the prompt; later picks just rerun the cascade.
            if (!manualPicked_)
            {
                manualPicked_ = true;

                // Stop the prompt animation and put the rating and Rate button
                // animators into their Idle state.
                var ratingAnimator = rateUsView.ratingAnimator;
                if (ratingAnimator != null && ratingAnimator.runtimeAnimatorController != null)
                    ratingAnimator.Play("Idle", 0, 0f);

                var rateButtonAnimator = rateUsView.rateButtonAnimator;
                if (rateButtonAnimator != null)
                    rateButtonAnimator.Play("Idle", 0, 0f);
            }

            // Fill up to the tapped star and press that same star.
            PlayCascade(rateUsView, starCount, starCount, rateUsView.manualCascadeStep);
        }

        // Events from the prompt animation: "Tap" fills all five stars, "Reset"
        // clears them. Ignored once the player has picked a star.
        private static void OnPromptEvent(RateUsView rateUsView, string eventName)
        {
            // Once the player has picked, the prompt must not overwrite their rating on screen.
            if (manualPicked_) return;

            if (eventName == "Tap")
            {
                // The fill loop stops at the array length, so fewer than five stars is fine;
                // FillFinal then plays on no star.
                PlayCascade(rateUsView, 5, 5, rateUsView.promptCascadeStep);
            }
            else if (eventName == "Reset")
            {
                StopCascade(rateUsView);
                UnfillStars(rateUsView);
            }
        }

        // Play the star cascade: press the star at pressIndex (1-based; 0 = no
        // press), then unfill the stars above upTo and fill stars 1 .. upTo, one
        // step apart.
        private static void PlayCascade(RateUsView view, int upTo, int pressIndex, float step)
        {
            // Only one cascade may step the fill flags at a time.
            StopCascade(view);

            if (pressIndex > 0)
            {
                var pressed = GetStarAnimator(view, pressIndex - 1);
                if (pressed != null) pressed.Play("Press", 1, 0f);
            }

            // Runs on the view, so it stops with the view.
            cascadeCoroutine_ = view.StartCoroutine(PlayStarDelta(view, upTo, step));
        }

        private static IEnumerator PlayStarDelta(RateUsView view, int upTo, float step)
        {
            // Real time, like the unscaled animator, so the cascade advances while the game is
            // paused.
            float startTime = Time.realtimeSinceStartup;
            int stepIndex = 0;

            // Unfill wave: walk from the last star down to index upTo,
            // unfilling each still-filled star.
            for (int i = filledStars_.Length - 1; i >= upTo; i--)
            {
                if (!filledStars_[i]) continue;

                // stepIndex only grows when a star changes, so the first change plays at once and
                // unchanged stars cost no time.
                while (Time.realtimeSinceStartup < startTime + stepIndex * step)
                    yield return null;

                var animator = GetStarAnimator(view, i);
                if (animator != null) animator.Play("Unfill", 0, 0f);
                filledStars_[i] = false;
                stepIndex++;
            }

            // Fill wave: from the first star up to the target.
            for (int i = 0; i < upTo && i < filledStars_.Length; i++)
            {
                if (filledStars_[i]) continue;

                while (Time.realtimeSinceStartup < startTime + stepIndex * step)
                    yield return null;

                var animator = GetStarAnimator(view, i);
                if (animator != null) animator.Play(i == upTo - 1 ? "FillFinal" : "Fill", 0, 0f);
                filledStars_[i] = true;
                stepIndex++;
            }

            // Cleared so StopCascade does not try to stop a finished coroutine.
            cascadeCoroutine_ = null;
        }

        private static void StopCascade(RateUsView view)
        {
            if (cascadeCoroutine_ == null) return;
            view.StopCoroutine(cascadeCoroutine_);
            cascadeCoroutine_ = null;
        }

        /// <summary>
        /// Unfills every filled star at once, without the stepped timing.
        /// </summary>
        private static void UnfillStars(RateUsView view)
        {
            for (int i = 0; i < filledStars_.Length; i++)
            {
                if (!filledStars_[i]) continue;

                var animator = GetStarAnimator(view, i);
                if (animator != null) animator.Play("Unfill", 0, 0f);
                filledStars_[i] = false;
            }
        }

        /// <summary>
        /// Null for a missing star or an index outside the array, so callers skip the animation.
        /// </summary>
        private static Animator GetStarAnimator(RateUsView view, int index)
        {
            if (view.stars == null || index < 0 || index >= view.stars.Length
                || view.stars[index] == null)
                return null;
            return view.stars[index].GetComponent<Animator>();
        }
    }
}
