using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.UI.MetaUI;
using Miraren.UI;
using Miraren.Util;
using UnityEngine.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// SUMMARY
    /// </summary>
    public class SpecialGuestMoonRabbitRequestDialog : UIOverlay
    {
        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }
        public GameLogicContext Context { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView)
        {
            Game = game;
            GameView = gameView;
            SpecialGuestMoonRabbitRequestDialogController.Initialize(game, gameView, this);
        }

        public void SetFoodRequest(int requestIndex, UnitStateMoonRabbit.FoodRequest foodRequest, bool isShowRecipeName) => SpecialGuestMoonRabbitRequestDialogController.SetFoodRequest(Game, GameView, this, requestIndex, foodRequest, isShowRecipeName);
        public void OnSelectToggleOn(UIToggle toggle) => SpecialGuestMoonRabbitRequestDialogController.OnSelectToggleOn(this, toggle);
        public void OnAnswerCorrect(int rewardIndex, int answerIndex, LootData.Chest rewardChest, string speechText) => SpecialGuestMoonRabbitRequestDialogController.OnAnswerCorrect(Context, this, rewardIndex, answerIndex, rewardChest, speechText);
        public void OnAnswerWrong(int answerIndex, bool isNameRevealed, string speechText) => SpecialGuestMoonRabbitRequestDialogController.OnAnswerWrong(this, answerIndex, isNameRevealed, speechText);
        public void OnWaitToCollectRewards() => SpecialGuestMoonRabbitRequestDialogController.OnWaitToCollectRewards(this);
    }
}
