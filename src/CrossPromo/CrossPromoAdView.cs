using System;
using Miraren.AdorableGarden.View;
using Miraren.UI.MetaUI;
using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.CrossPromo
{
    /// <summary>
    /// A full-screen promo for one app: a random poster of the app, then its install card. Installing reports a
    /// click; closing goes through the close button once its fill is full (CrossPromoAdViewExt), and closing ends the ad.
    /// </summary>
    public class CrossPromoAdView : MonoBehaviour
    {
        public GameObject imageState;
        public Image posterImage;
        public GameObject finalCardState;
        public UIAnchor installButtonAnchor;
        public Button closeButton;

        public bool isCtaShown;
        /// <summary>
        /// Unscaled seconds since startup when the ad was opened; -1 while it is not showing.
        /// </summary>
        public float AdStartTime = -1;
        public Action onAdClosed;
        public Action onAdClicked;

        public string AppId { get; private set; }

        public void Initialize(string appId, Action onAdClosed, Action onAdClicked)
        {
            AppId = appId;
            this.onAdClosed = onAdClosed;
            this.onAdClicked = onAdClicked;
            if (closeButton != null)
            {
                closeButton.onClick.RemoveListener(OnCloseButtonClick);
                closeButton.onClick.AddListener(OnCloseButtonClick);
            }
        }

        /// <summary>
        /// A blank prefab has no parts: the states, the poster (drawn by its sprite renderer), the install anchor and
        /// the close button (its Image the fill that holds the close back) are made here. The prefab is saved hidden,
        /// so the view hides until OpenCritical shows it, once Initialize has given it its app.
        /// </summary>
        void Awake()
        {
            if (posterImage == null)
            {
                BlankPrefabParts.Add(this);
                posterImage.gameObject.AddComponent<SkyAssetSpriteRenderer>();
                closeButton.gameObject.AddComponent<Image>();
                gameObject.SetActive(false);
            }
        }

        void OnEnable()
        {
            // A view made hidden and not yet initialized has no app to show.
            if (AppId != null)
            {
                OnOpen();
            }
        }

        void OnDestroy() => OnUnload();

        public void OnOpen() => CrossPromoAdViewExt.OnOpen(this);

        public void OnClose() => CrossPromoAdViewExt.OnClose(this);

        public void OnUnload() => CrossPromoAdViewExt.OnUnload(this);

        public void OnCloseButtonClick() => CrossPromoAdViewExt.OnCloseButtonClick(this);

        public void SetCloseButtonDisplay(bool isShow)
        {
            if (closeButton == null)
            {
                return;
            }
            CrossPromoAdViewExt.SetCloseButtonDisplay(this, isShow);
        }

        /// <summary>
        /// Called by the ad worker once the ad has ended: the view closes and is destroyed.
        /// </summary>
        public void RequestClose()
        {
            CrossPromoAdViewExt.RequestClose(this);
            OnClose();
            Destroy(gameObject);
        }
    }
}
