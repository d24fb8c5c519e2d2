using System.Collections.Generic;
using System.Collections;
using DG.Tweening;
using Miraren.Numeric;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.UI.MetaUI;
using Miraren.UI;
using Miraren.Util;
using TMPro;
using UnityEngine.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// SUMMARY
    /// </summary>
    public class SpecialGuestBubbleMouseOverlay : UIOverlay
    {
        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void OnInitialize(CoreGame game, CoreGameView gameView, UnitStateBubbleMouseGame gameState)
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
