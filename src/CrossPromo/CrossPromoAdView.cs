using System;
using UnityEngine;

namespace Miraren.CrossPromo
{
    /// <summary>
    /// A full-screen promo for one app. Tapping the app reports a click; the close button shows after
    /// CLOSE_BUTTON_DELAY_SEC and closing ends the ad.
    /// </summary>
    public class CrossPromoAdView : MonoBehaviour
    {
        const float CLOSE_BUTTON_DELAY_SEC = 5f;

        public string appId;
        public bool isCloseButtonShown;
        float shownSec;
        Action onAdClosed;
        Action onAdClicked;

        public void Initialize(string appId, Action onAdClosed, Action onAdClicked)
        {
            this.appId = appId;
            this.onAdClosed = onAdClosed;
            this.onAdClicked = onAdClicked;
        }

        public void SetCloseButtonDisplay(bool isShown)
        {
            isCloseButtonShown = isShown;
        }

        void Update()
        {
            shownSec += Time.deltaTime;
            if (!isCloseButtonShown && shownSec >= CLOSE_BUTTON_DELAY_SEC)
            {
                SetCloseButtonDisplay(true);
            }
        }

        public void OnAppClicked()
        {
            onAdClicked?.Invoke();
        }

        public void OnCloseClicked()
        {
            if (isCloseButtonShown)
            {
                onAdClosed?.Invoke();
            }
        }

        public void RequestClose()
        {
            Destroy(gameObject);
        }
    }
}
