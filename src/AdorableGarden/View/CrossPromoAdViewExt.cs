/*
 * Runs a cross-promotion ad view. On open it shows the poster state and picks a random poster
 * variant from the app definition. It then shows the install call-to-action and starts a coroutine
 * that fills the close button's Image over five seconds of unscaled time. That fill amount is also
 * the readiness check: a close click raises onAdClosed only once the fill reaches 1, or at once
 * when the button has no Image. AdStartTime is set from real time on open and set to -1 on close
 * and unload. An install click looks up the app definition, raises onAdClicked and opens the app's
 * URL.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Miraren;
using Miraren.AdorableGarden.Model;
using Miraren.CrossPromo;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    public static class CrossPromoAdViewExt
    {
        /// <summary>
        /// Seconds of unscaled time the close-button fill takes to go from 0 to full; close clicks
        /// before then are ignored.
        /// </summary>
        static readonly float CLOSE_BUTTON_DELAY_SEC = 5f;

        public static void OnOpen(CrossPromoAdView adView)
        {
            adView.imageState?.SetActive(true);
            if (adView.posterImage != null)
                adView.posterImage.enabled = true;
            int posterCount = GetPosterVariantCount(adView);
            // Random.Range with ints excludes the maximum, so 3 posters give index 0, 1 or 2; with
            // no posters index 0 is passed, and SetPosterVariant logs an error and leaves the
            // image as it was.
            int posterIndex = posterCount > 0 ? UnityEngine.Random.Range(0, posterCount) : 0;
            SetPosterVariant(adView, posterIndex);
            // Cleared so ShowCTA, which returns early once the flag is set, runs its setup again
            // on every open.
            adView.isCtaShown = false;
            ShowCTA(adView);
            SetCloseButtonDisplay(adView, true);
            // Starting at 0 keeps IsCloseReady false until the coroutine has filled the button.
            ConfigureCloseFill(adView, 0f);
            // realtimeSinceStartup is not affected by Time.timeScale, matching the unscaled
            // countdown.
            adView.AdStartTime = Time.realtimeSinceStartup;
            // The coroutine runs on adView itself, so it stops with that component's GameObject
            // being disabled or destroyed.
            adView.StartCoroutine(ImageDisplaySchedule(adView));
        }

        public static void OnClose(CrossPromoAdView adView)
        {
            adView.AdStartTime = -1;
        }

        public static void RequestClose(CrossPromoAdView adView)
        {
            // AD is only closed by the close Button
        }

        public static void OnUnload(CrossPromoAdView adView)
        {
            adView.AdStartTime = -1;
            adView.installButtonAnchor?.Unload();
        }

        public static void OnCloseButtonClick(CrossPromoAdView adView)
        {
            if (!IsCloseReady(adView))
            {
                return;
            }

            adView.onAdClosed?.Invoke();
        }

        public static void SetCloseButtonDisplay(CrossPromoAdView adView, bool isShow)
        {
            adView.closeButton.gameObject.SetActive(isShow);
        }

        /// <summary>
        /// Adds unscaledDeltaTime each frame and sets the fill to elapsed / 5, clamped; after 2.5 s
        /// the fill is 0.5, and the loop ends once elapsed reaches 5.
        /// </summary>
        static IEnumerator ImageDisplaySchedule(CrossPromoAdView adView)
        {
            float elapsed = 0f;
            while (elapsed < CLOSE_BUTTON_DELAY_SEC)
            {
                elapsed += Time.unscaledDeltaTime;
                ConfigureCloseFill(adView, Mathf.Clamp01(elapsed / CLOSE_BUTTON_DELAY_SEC));
                yield return null;
            }
            // Leaves the fill at exactly 1 after the loop, which is the value IsCloseReady checks
            // for.
            ConfigureCloseFill(adView, 1f);
        }

        static int GetPosterVariantCount(CrossPromoAdView adView)
        {
            CrossPromoAppDef appDef = CrossPromoAppDef.GetById(adView.AppId);
            // An unknown AppId or a definition without posters counts as zero variants.
            if (appDef == null || appDef.appPosters == null)
            {
                return 0;
            }

            return appDef.appPosters.Length;
        }

        static void SetPosterVariant(CrossPromoAdView adView, int idx)
        {
            if (adView.posterImage == null)
            {
                SkyDebug.LogError("[CrossPromoAdViewExt].SetPosterVariant posterImage is null");
                return;
            }
            CrossPromoAppDef appDef = CrossPromoAppDef.GetById(adView.AppId);
            if (appDef == null)
            {
                SkyDebug.LogError("[CrossPromoAdViewExt].SetPosterVariant no appDef for AppId=" + adView.AppId);
                return;
            }
            // Rejects a missing poster list or an index outside 0..Length-1, logging the count (-1
            // when the list is null).
            if (appDef.appPosters == null || idx < 0 || idx >= appDef.appPosters.Length)
            {
                SkyDebug.LogError($"[CrossPromoAdViewExt].SetPosterVariant invalid posters: count={(appDef.appPosters?.Length ?? -1)} idx={idx}");
                return;
            }
            // The sprite is set through the SkyAssetSpriteRenderer on the poster's GameObject, not
            // on the Image directly.
            SkyAssetSpriteRenderer spriteRenderer = adView.posterImage.GetComponent<SkyAssetSpriteRenderer>();
            if (spriteRenderer == null)
            {
                SkyDebug.LogError("[CrossPromoAdViewExt].SetPosterVariant SkyAssetSpriteRenderer missing on posterImage");
                return;
            }
            spriteRenderer.SetAndUpdateSprite(appDef.appPosters[idx], null);
        }

        static void ShowCTA(CrossPromoAdView adView)
        {
            if (adView.isCtaShown)
            {
                return;
            }
            adView.isCtaShown = true;

            adView.finalCardState?.SetActive(true);
            // AddOrGetChild reuses an existing child, so reopening does not add a second app info
            // element.
            CrossPromoAppInfo appInfo = adView.installButtonAnchor.AddOrGetChild<CrossPromoAppInfo>();
            appInfo.Initialize(adView.AppId);
            appInfo.onClick -= OnInstall;
            appInfo.onClick += OnInstall;

            // Local function capturing adView, because the info element's click passes only the
            // app id.
            void OnInstall(string appId)
            {
                OnInstallButtonClick(adView, appId);
            }
        }

        /// <summary>
        /// The close button's Image is the countdown fill; null when the button or its Image is
        /// missing.
        /// </summary>
        static Image GetCloseFillImage(CrossPromoAdView adView)
        {
            if (adView.closeButton == null)
            {
                return null;
            }

            return adView.closeButton.GetComponent<Image>();
        }

        static void ConfigureCloseFill(CrossPromoAdView adView, float amount)
        {
            Image fillImage = GetCloseFillImage(adView);
            if (fillImage == null)
            {
                return;
            }

            fillImage.fillAmount = amount;
        }

        static bool IsCloseReady(CrossPromoAdView adView)
        {
            Image fillImage = GetCloseFillImage(adView);
            // Without a fill image closing is allowed at once; otherwise only after the coroutine
            // has reached 1.
            return fillImage == null || fillImage.fillAmount >= 1f;
        }

        static void OnInstallButtonClick(CrossPromoAdView adView, string appId)
        {
            // Uses the id passed by the click, not adView.AppId; an unknown id does nothing, not
            // even onAdClicked.
            CrossPromoAppDef appDef = CrossPromoAppDef.GetById(appId);
            if (appDef == null)
            {
                return;
            }

            // The click is reported before the URL is opened.
            adView.onAdClicked?.Invoke();
            Application.OpenURL(appDef.appUrlAdView);
        }
    }
}
