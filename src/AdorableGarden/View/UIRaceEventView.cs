/*
 * Race event overlay. It holds the leaderboard and set-bonus scrollers, the player's row, the
 * featured chest and outfits and a timer, and it forwards setup, refresh ticks, buttons and model
 * events to UIRaceEventViewExt. Initialize records the event id and passes the leaderboard entries
 * straight to the Ext setup. OnOpen needs game to have been stored first, by Initialize or by the
 * two-argument OnOpen, and it subscribes to three events that OnClose removes.
 */
using DG.Tweening;
using Miraren;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Audio;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util;
using RandomUtil;
using RedBlueGames.Tools.TextTyper;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using echo17.EnhancedUI.EnhancedGrid;
namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIRaceEventViewExt holds its logic.
    /// </summary>
    public partial class UIRaceEventView : UIOverlay
    {
        public string EventId { get; set; }
        public UIUnitInfo avatarInfo1;
        public UIUnitInfo avatarInfo2;
        public UIRaceSetBonusScroller bonusScroller;
        public UIChestInfo featuredBoxInfo;
        public UIObjectPool featuredOutfitsPool;
        public UIRaceLeaderboardScroller leaderboardScroller;
        public UIRaceLeaderboardCell selfLeaderboardCell;
        public GameObject timerPanel;
        public TMP_Text timerText;
        public TMP_Text titleText;

        BaseGame game;
        BaseGameView gameView;

        /// <summary>
        /// EventId is stored before the Ext call, so the Ext setup and later handlers can read it
        /// from the view. The entries are not kept here.
        /// </summary>
        public void Initialize(BaseGame game, BaseGameView gameView, string eventId, dbLeaderboardEntry<Avatar>[] leaderboardEntries)
        {
            this.game = game;
            this.gameView = gameView;
            EventId = eventId;
            UIRaceEventViewExt.Initialize(game, gameView, this, eventId, leaderboardEntries);
        }

        public void OnOpen(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIRaceEventViewExt.OnOpen(game, gameView, this);
        }

        /// <summary>
        /// While open, the screen follows the race's leaderboard, the player's points not yet sent and
        /// the outfits the player equips.
        /// </summary>
        public override void OnOpen()
        {
            OnOpen(game, gameView);
            // The adds are not preceded by removals, so each OnOpen must be matched by one
            // OnClose, or every handler runs once per unmatched open. The journal event exists
            // only on GardenGame, so game must be one, or the cast throws InvalidCastException.
            game.ModelEventAuxRaceUpdated += OnModelEventAuxRaceUpdated;
            ((GardenGame)game).ModelEventRaceJournalUpdated += OnModelEventRaceJournalUpdated;
            game.ModelEventOutfitEquipped += OnModelEventOutfitEquipped;
        }

        public override void OnClose()
        {
            // Removes exactly the three handlers that OnOpen added, using the same GardenGame
            // cast.
            game.ModelEventAuxRaceUpdated -= OnModelEventAuxRaceUpdated;
            ((GardenGame)game).ModelEventRaceJournalUpdated -= OnModelEventRaceJournalUpdated;
            game.ModelEventOutfitEquipped -= OnModelEventOutfitEquipped;
        }

        public void OnUpdateFourFPS() => UIRaceEventViewExt.OnUpdateFourFPS(game, gameView, this);
        public void OnCustomizeButtonClick() => UIRaceEventViewExt.OnCustomizeButtonClick(game, gameView, this);
        public void OnStoreButtonClick() => UIRaceEventViewExt.OnStoreButtonClick(game, gameView, this);
        public void OnModelEventOutfitEquipped(ModelEventOutfitEquippedData eventData) => UIRaceEventViewExt.OnModelEventOutfitEquipped(game, gameView, this, eventData);
        public void OnModelEventAuxRaceUpdated(ModelEventAuxRaceUpdatedData eventData) => UIRaceEventViewExt.OnModelEventAuxRaceUpdated(game, gameView, this, eventData);
        public void OnModelEventRaceJournalUpdated(ModelEventRaceJournalUpdatedData eventData) => UIRaceEventViewExt.OnModelEventRaceJournalUpdated(game, gameView, this, eventData);
    }
}
