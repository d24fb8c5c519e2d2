/*
 * Holds the widgets and per-question state of the moon rabbit's request dialog and hands every
 * step to SpecialGuestMoonRabbitRequestDialogController: initialization, setting a food request,
 * picking a toggle, a right or wrong answer, and waiting to collect rewards. The click flags, the
 * answer and request indexes and the current request are public fields shared by the controller
 * and any caller. The quit, select and hint actions are public fields that callers can set.
 */
using System;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.UI;
using TMPro;
using UnityEngine.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The moon rabbit's guessing game: pick the recipe it asks for; right answers reveal rewards.
    /// </summary>
    public partial class SpecialGuestMoonRabbitRequestDialog : UIOverlay
    {
        public TMP_Text actionText;
        public Animator anim;
        public int answerIndex;
        public GameObject buttons;
        public UnitStateMoonRabbit.FoodRequest curFoodRequest;
        public bool isQuitButtonClicked;
        public bool isSelectButtonClicked;
        public bool isShowHintButtonClicked;
        public Action onQuitButtonClick;
        public Action onSelectButtonClick;
        public Action onShowHintButtonClick;
        public TMP_Text questionText;
        public UIButton quitButton;
        public int requestIndex;
        public GameObject[] rewardArrows;
        public SpecialGuestMoonRabbitRewardView[] rewardViews;
        public UIButton selectButton;
        public ToggleGroup selectToggleGroup;
        public UIObjectPool selectTogglePool;
        public UIButton showHintButton;
        public CanvasGroup toggleCanvasGroup;
        public UIResource watchAdCost;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }
        public GameLogicContext Context { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView)
        {
            Game = game;
            GameView = gameView;
            SpecialGuestMoonRabbitRequestDialogController.Initialize(game, gameView, this);
        }

        /// <summary>
        /// Uses the Game and GameView stored by Initialize, so Initialize must run first.
        /// </summary>
        public void SetFoodRequest(int requestIndex, UnitStateMoonRabbit.FoodRequest foodRequest, bool isShowRecipeName) => SpecialGuestMoonRabbitRequestDialogController.SetFoodRequest(Game, GameView, this, requestIndex, foodRequest, isShowRecipeName);
        /// <summary>
        /// Unlike the other forwarders, these three pass no game or view, only this dialog plus the
        /// context for a right answer.
        /// </summary>
        public void OnSelectToggleOn(UIToggle toggle) => SpecialGuestMoonRabbitRequestDialogController.OnSelectToggleOn(this, toggle);
        public void OnAnswerCorrect(int rewardIndex, int answerIndex, LootData.Chest rewardChest, string speechText) => SpecialGuestMoonRabbitRequestDialogController.OnAnswerCorrect(Context, this, rewardIndex, answerIndex, rewardChest, speechText);
        public void OnAnswerWrong(int answerIndex, bool isNameRevealed, string speechText) => SpecialGuestMoonRabbitRequestDialogController.OnAnswerWrong(this, answerIndex, isNameRevealed, speechText);
        public void OnWaitToCollectRewards() => SpecialGuestMoonRabbitRequestDialogController.OnWaitToCollectRewards(this);
    }
}
