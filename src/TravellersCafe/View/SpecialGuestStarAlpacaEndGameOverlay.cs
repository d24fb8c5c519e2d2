using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// SUMMARY
    /// </summary>
    public class SpecialGuestStarAlpacaEndGameOverlay : UIOverlay
    {
        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void OnInitialize(CoreGame game, CoreGameView gameView, List<LootData.Chest> foundRewards, int totalRewardCount)
        {
            Game = game;
            GameView = gameView;
            SpecialGuestStarAlpacaEndGameOverlayController.OnInitialize(game, gameView, this, foundRewards, totalRewardCount);
        }

        public void OnUnload() => SpecialGuestStarAlpacaEndGameOverlayController.OnUnload(Game, GameView, this);
        public void AnimTriggerIsCanClose() => SpecialGuestStarAlpacaEndGameOverlayController.AnimTriggerIsCanClose(Game, GameView, this);
    }
}
