/*
 * The quest panel of the battle pass holds one anchor per shown quest and the refresh timer text.
 * It forwards setup, unload, the slow tick and the quest events to BattlePassQuestViewController.
 * The overlay that owns the panel relays the events and ticks, because the panel does not
 * subscribe itself. CompleteQuestCoroutine keeps a running completion sequence, so the controller
 * can refer to it later.
 */
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The quest panel of the battle pass: one anchor per quest shown, and the refresh countdown.
    /// </summary>
    public partial class BattlePassQuestView : MonoBehaviour
    {
        public UIAnchor[] anchorQuestViews;
        public TMP_Text timerText;

        /// <summary>
        /// Set by Initialize; every handler forwards these two references.
        /// </summary>
        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }
        /// <summary>
        /// The quests shown, one per anchor; null once unloaded.
        /// </summary>
        public List<Quest> Quests { get; set; }
        /// <summary>
        /// The running quest-completion coroutine; it is kept so the controller can check or stop
        /// it.
        /// </summary>
        public Coroutine CompleteQuestCoroutine { get; set; }

        public void Initialize(CoreGame game, CoreGameView gameView)
        {
            Game = game;
            GameView = gameView;
            // Loads at once rather than spreading the work over frames.
            OnInitialize(false);
        }

        /// <summary>
        /// Another name for OnUnload, called by the owning overlay.
        /// </summary>
        public void Unload() => OnUnload();

        public void OnInitialize(bool isDelayLoad) => BattlePassQuestViewController.OnInitialize(Game, GameView, this, isDelayLoad);
        public void OnUnload() => BattlePassQuestViewController.OnUnload(Game, GameView, this);
        public void OnUpdateFourFPS(float deltaTime) => BattlePassQuestViewController.OnUpdateFourFPS(Game, GameView, this, deltaTime);
        public void OnModelEventNewQuest(ModelEventNewQuestData eventData) => BattlePassQuestViewController.OnModelEventNewQuest(Game, GameView, this, eventData);
        public void OnModelEventQuestProgressed(ModelEventQuestProgressedData eventData) => BattlePassQuestViewController.OnModelEventQuestProgressed(Game, GameView, this, eventData);
        public void OnModelEventQuestCompleted(ModelEventQuestCompletedData eventData) => BattlePassQuestViewController.OnModelEventQuestCompleted(Game, GameView, this, eventData);
    }
}
