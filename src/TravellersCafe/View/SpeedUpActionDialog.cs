using System;
using Miraren.TravellersCafe.Core;
using Miraren.UI;
using TMPro;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Offers to finish an action (growing, crafting ...) early: for its cost now (iapCostFunc, asked again as
    /// the time left shrinks) or by watching an ad. It closes by itself when the action ends.
    /// </summary>
    public class SpeedUpActionDialog : UIOverlay
    {
        public UIAnchor anchorIcon;
        public UIButton watchAdsButton;
        public UIButton iapButton;
        public UIChest iapCost;
        public TMP_Text timeLeftText;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }
        public DateTimeOffset ActionEndAt { get; private set; }

        Func<LootData.Chest> iapCostFunc;
        Action iapRequestedCallback;
        Action watchAdsRequestedCallback;

        /// <summary>
        /// A blank prefab has no parts: they are made here (the ad button's text with them), and the buttons ask for
        /// their speed-up.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(BlankPrefabParts.Add(this).watchAdsButton);
            watchAdsButton.onClick.AddListener(OnWatchAdsButtonClick);
            iapButton.onClick.AddListener(OnIapButtonClick);
        }

        public void Initialize(CoreGame game, CoreGameView gameView, DateTimeOffset actionEndAt, Func<LootData.Chest> iapCostFunc,
            Action iapRequestedCallback, Action watchAdsRequestedCallback)
        {
            Game = game;
            GameView = gameView;
            ActionEndAt = actionEndAt;
            this.iapCostFunc = iapCostFunc;
            this.iapRequestedCallback = iapRequestedCallback;
            this.watchAdsRequestedCallback = watchAdsRequestedCallback;
            Refresh();
        }

        void Update()
        {
            if (Game != null && IsOpen)
            {
                Refresh();
            }
        }

        /// <summary>
        /// Shows the time left and its current cost; closes once the action has ended.
        /// </summary>
        void Refresh()
        {
            TimeSpan timeLeft = ActionEndAt - ServerTimeSubManager.serverTimeUtc;
            if (timeLeft <= TimeSpan.Zero)
            {
                if (IsOpen)
                {
                    Close();
                }
                return;
            }
            timeLeftText?.SetText(TimeUtil.GetTimeSpanString(timeLeft, TimeUtil.TimeSpanFormat.PrettyTimeFull));
            if (iapCost != null && iapCostFunc != null)
            {
                iapCost.Initialize(Game, GameView, iapCostFunc());
            }
        }

        public void OnIapButtonClick()
        {
            Close();
            iapRequestedCallback?.Invoke();
        }

        public void OnWatchAdsButtonClick()
        {
            Close();
            watchAdsRequestedCallback?.Invoke();
        }
    }
}
