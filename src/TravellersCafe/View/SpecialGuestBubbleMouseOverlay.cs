using System.Collections;
using System;
using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.UI;
using UnityEngine.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The bubble mouse's slider game: stop the slider to blow a bubble; bigger bubbles win more.
    /// </summary>
    public class SpecialGuestBubbleMouseOverlay : UIOverlay
    {
        public UIAnchor anchorReward;
        public ObjectData[] attemptsData;
        public UIObjectPool barFillPool;
        public Slider barSlider;
        public UIObjectPool bubbleVfxPool;
        public LootGainReceiver lootReceiver;
        public LootGainSender lootSender;
        public Action<SkyNum> onStopButtonClick;
        public Animator panelAnim;
        public Transform rewardBubble;
        public UITextInt rewardCountText;
        public UIButton stopButton;
        public Color[] tierColors;
        public float[] tierSizeMult;

        public float BubbleSize { get; set; }
        public SkyNum SliderSpeedMult { get; set; }
        public int SliderState { get; set; }
        public SkyNum SliderValue { get; set; }

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        /// <summary>
        /// Without its prefab the overlay makes its own parts: the reward and its bubble, the bar (a fill per
        /// slot with its colour, count and shine) with the slider, the stop button (its tap stops the slider), the
        /// three attempt marks, and the loot sender and receiver; four tiers, each a colour and a bubble growth. Its close
        /// button is hidden (the game ends after its last attempt; a close alone left the guest's locks taken for good).
        /// </summary>
        void Awake()
        {
            if (barSlider != null)
            {
                return;
            }
            JoinCloseButton();
            CloseButton.gameObject.SetActive(false);
            anchorReward = AddPart<UIAnchor>("AnchorReward");
            rewardBubble = AddPart<Transform>("RewardBubble");
            rewardCountText = AddPart<UITextInt>("RewardCount");
            rewardCountText.text = rewardCountText.gameObject.AddComponent<TMPro.TextMeshProUGUI>();
            GameObject fill = new GameObject("BarFill", typeof(RectTransform));
            ObjectData fillData = fill.AddComponent<ObjectData>();
            fillData.keys.AddRange(new[] { "Graphic", "Count" });
            fillData.values.Add(fill.AddComponent<Image>());
            UITextInt count = new GameObject("Count").AddComponent<UITextInt>();
            count.text = count.gameObject.AddComponent<TMPro.TextMeshProUGUI>();
            count.transform.SetParent(fill.transform, false);
            fillData.values.Add(count);
            fill.transform.SetParent(transform, false);
            fill.SetActive(false);
            barFillPool = AddPart<UIObjectPool>("BarFillPool");
            barFillPool.prefab = fill;
            bubbleVfxPool = AddPart<UIObjectPool>("BubbleVfxPool");
            barSlider = AddPart<Slider>("BarSlider");
            barSlider.handleRect = new GameObject("Handle", typeof(RectTransform)).transform as RectTransform;
            barSlider.handleRect.SetParent(barSlider.transform, false);
            stopButton = AddPart<Button>("StopButton").gameObject.AddComponent<UIButton>();
            stopButton.onClick.AddListener(OnStopButtonClick);
            stopButton.gameObject.AddComponent<Animator>();
            stopButton.buttonText = stopButton.gameObject.AddComponent<TMPro.TextMeshProUGUI>();
            attemptsData = new[] { AddPart<ObjectData>("Attempt1"), AddPart<ObjectData>("Attempt2"), AddPart<ObjectData>("Attempt3") };
            lootSender = AddPart<LootGainSender>("LootSender");
            lootReceiver = AddPart<LootGainReceiver>("LootReceiver");
            panelAnim = gameObject.AddComponent<Animator>();
            tierColors = new[] { Color.white, new Color(0.5f, 1f, 0.5f), new Color(0.5f, 0.5f, 1f), new Color(1f, 0.9f, 0.3f) };
            tierSizeMult = new[] { 0.1f, 0.2f, 0.3f, 0.4f };
        }

        T AddPart<T>(string partName) where T : Component
        {
            GameObject part = new GameObject(partName);
            part.transform.SetParent(transform, false);
            return part.GetComponent<T>() ?? part.AddComponent<T>();
        }

        public void Initialize(CoreGame game, CoreGameView gameView, UnitStateBubbleMouseGame gameState)
        {
            Game = game;
            GameView = gameView;
            SpecialGuestBubbleMouseOverlayController.OnInitialize(game, gameView, this, gameState);
        }

        public void OnUnload() => SpecialGuestBubbleMouseOverlayController.OnUnload(Game, GameView, this);
        public void OnStopButtonClick() => SpecialGuestBubbleMouseOverlayController.OnStopButtonClick(Game, GameView, this);
        public void OnContinueGame(SkyNum speedMult) => SpecialGuestBubbleMouseOverlayController.OnContinueGame(this, speedMult);
        public void SetPlayAttemptDone(int curAttempt) => SpecialGuestBubbleMouseOverlayController.SetPlayAttemptDone(this, curAttempt);
        public IEnumerator HandleRewardGain(LootData.Chest reward, LootData.Chest result, int rewardTier) => SpecialGuestBubbleMouseOverlayController.HandleRewardGain(this, reward, result, rewardTier);
    }
}
