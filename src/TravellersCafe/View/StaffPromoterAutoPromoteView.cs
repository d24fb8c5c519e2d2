using System;
using Miraren.TravellersCafe.Core;
using Miraren.UI;
using TMPro;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The promoter's auto-promote offer: its texts, the promoter's animation, and a watch-ad and a
    /// use-gems button with their costs; whoever opens it hands the two choices on through
    /// onWatchAdsButtonClick and onUseGemsButtonClick.
    /// </summary>
    public class StaffPromoterAutoPromoteView : UIOverlay
    {
        public TMP_Text flavorText;
        public TMP_Text descText;
        public UIAnchor anchorUnit;
        public UIButton watchAdsButton;
        public UIButton useGemsButton;
        public UIChest adsCost;
        public UIChest gemsCost;

        public event Action onWatchAdsButtonClick;
        public event Action onUseGemsButtonClick;

        void Awake()
        {
            // A blank prefab has no parts: they are made here.
            BlankPrefabParts.Add(this);
            watchAdsButton?.onClick.AddListener(OnWatchAdsButtonClick);
            useGemsButton?.onClick.AddListener(OnUseGemsButtonClick);
        }

        public void Initialize(CoreGame game, CoreGameView gameView) => StaffPromoterAutoPromoteViewController.OnInitialize(game, gameView, this);

        public void OnWatchAdsButtonClick()
        {
            onWatchAdsButtonClick?.Invoke();
        }

        public void OnUseGemsButtonClick()
        {
            onUseGemsButtonClick?.Invoke();
        }
    }
}
