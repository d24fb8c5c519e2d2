using System;
using Miraren.TravellersCafe.Core;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Offers the normal purchase or an ad-reward alternative; its two buttons hand the choice to
    /// whoever opened it through BuyCallback and AdsCallback.
    /// </summary>
    public class StoreBuyWithAdsDialog : UIOverlay
    {
        public UIObjectPool uiItemPool;
        public Transform buyItemsParent;
        public Transform adsItemsParent;
        public UIChest buyCost;
        public UIChest adsCost;
        public UIButton buyButton;
        public UIButton adsButton;

        public Action BuyCallback { get; set; }
        public Action AdsCallback { get; set; }

        /// <summary>
        /// A blank prefab has no parts: the item pool, the two item parents, the two costs and the buy and ads buttons
        /// (each runs its click) are made here.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            buyButton.onClick.AddListener(OnBuyButtonClick);
            adsButton.onClick.AddListener(OnAdsButtonClick);
        }

        public void Initialize(CoreGame game, CoreGameView gameView, SkySpecialOffer offer) => StoreBuyWithAdsDialogController.OnInitialize(game, gameView, this, offer);

        public void OnBuyButtonClick()
        {
            BuyCallback?.Invoke();
        }

        public void OnAdsButtonClick()
        {
            AdsCallback?.Invoke();
        }
    }
}
