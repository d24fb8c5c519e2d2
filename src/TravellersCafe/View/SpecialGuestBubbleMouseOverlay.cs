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
