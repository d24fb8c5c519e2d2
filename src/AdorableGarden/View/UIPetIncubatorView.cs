/*
 * Incubator overlay for the player's pet: it keeps scene references and feed state, and forwards
 * every lifecycle call, button press and model event to the static UIPetIncubatorViewExt together
 * with the stored game and gameView. Initialize stores game, gameView and the last-chance flag,
 * subscribes to thirteen model events (two of them on game.petEventManager), then runs the Ext
 * setup. OnClose and OnUnload drop those subscriptions before their Ext call, and only Initialize
 * adds them back, so reopening with OnOpen alone does not restore events. The Ext methods are
 * static and receive this view on every call, so any state that must last between calls, such as
 * coroutines, counters and flags, lives in the public members here.
 */
using DG.Tweening;
using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Analytics;
using Miraren.Audio;
using Miraren.Numeric;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util;
using Miraren.View;
using RandomUtil;
using RedBlueGames.Tools.TextTyper;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using echo17.EnhancedUI.EnhancedGrid;
namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIPetIncubatorViewExt holds its logic.
    /// </summary>
    public partial class UIPetIncubatorView : UIOverlay
    {
        /// <summary>
        /// Coroutine handles for feeding and for the food-stack wait. They sit on the view so that
        /// a later Ext call can find what an earlier one started.
        /// </summary>
        public Coroutine FeedCoroutine;
        public Coroutine FoodStackWaitCoroutine;
        /// <summary>
        /// Public settable flags and counters, such as this one and feedCounter, carry feed
        /// progress between the separate static Ext calls.
        /// </summary>
        public bool IsFeedStarted { get; set; }
        /// <summary>
        /// Set from Initialize's isLastChance argument.
        /// </summary>
        public bool IsLastChance { get; set; }
        public Button adoptButton;
        public UIAnchor anchorAdoptLock;
        public UIAnchor anchorFeedAlert;
        public RectTransform cratesInfoPosition;
        public TMP_Text cratesValueText;
        public UIPetLevelWidget curEvolveWidget;
        public UIFillBarMulti curLevelBar;
        public UIPetInfo curPetInfo;
        public TMP_Text curXpText;
        public Transform dailyPanel;
        public UIFillBarMulti evolutionBar;
        public TMP_Text evolveAndLevelText;
        public float evolveBarEndOverride;
        public float evolveBarStartOverride;
        public UILongPressButton feedButton;
        public int feedCounter { get; set; }
        public TMP_Text foodCountText;
        public UIObjectPool foodFlyUpPool;
        public Animator petBounceAnimator;
        public ParticleSystem foodFeedVfx;
        public Transform foodFlyUpSrc;
        public Transform foodFlyUpTarget;
        public ItemStackView foodStackView;
        public UIPetGrandmaView grandmaView;
        public ParticleSystem heartsVFX;
        /// <summary>
        /// Holds a tooltip coroutine's handle in the same way that FeedCoroutine holds the feed
        /// coroutine's.
        /// </summary>
        public Coroutine holdFeedTooltip { get; set; }
        public UIObjectPool hudOffersPool;
        public GameObject lastChancePanel;
        public UIObjectPool levelWidgetPool;
        public Button nameEditButton;
        public TMP_Text nameText;
        public GameObject nextAdoptPanel;
        public GameObject nextEvoRewardPanel;
        public SkyAssetSpriteRenderer nextEvoRewardRndr;
        public UIPetLevelWidget nextEvolveWidget;
        public UIPetInfo nextPetInfo;
        public GameObject nextPetUnknownPanel;
        public StoreItemCell[] offerCells;
        public UIPetInfo petInfo;
        public PetPropView propView;
        public GameObject timerPanel;
        public TMP_Text timerText;
        public TMP_Text trainerTitleText;
        public TMP_Text trainerValueText;

        /// <summary>
        /// Set by Initialize or by OnOpen(game, gameView). Every forwarding method passes these two
        /// along, so they are null until one of those methods has run.
        /// </summary>
        GardenGame game;
        GardenGameView gameView;

        /// <summary>
        /// Must run before the view is used, because it is the only method that subscribes to model
        /// events.
        /// </summary>
        public void Initialize(GardenGame game, GardenGameView gameView, bool isLastChance)
        {
            this.game = game;
            this.gameView = gameView;
            IsLastChance = isLastChance;
            // Removing before adding keeps a repeated Initialize from stacking a second copy of
            // each handler. Removing a handler that was never added does nothing.
            ListenToModelEvents(false);
            ListenToModelEvents(true);
            UIPetIncubatorViewExt.Initialize(game, gameView, this);
        }

        /// <summary>
        /// Follows (or stops following) the game's pet and store events while the incubator is loaded.
        /// </summary>
        void ListenToModelEvents(bool isListening)
        {
            // With no game there is nothing to subscribe to or remove from, so an OnClose or
            // OnUnload that comes before Initialize returns here quietly.
            if (game == null)
            {
                return;
            }
            if (isListening)
            {
                game.ModelEventResourceUpdated += OnModelEventResourceUpdated;
                game.ModelEventPetEventIdChanged += OnModelEventPetEventIdChanged;
                game.ModelEventOwnedPetUpdated += OnModelEventOwnedPetUpdated;
                // Level and XP updates come from game.petEventManager, not from game itself, so
                // both must be reached through it when adding and when removing.
                game.petEventManager.ModelEventPetLvlUpdated += OnModelEventPetLvlUpdated;
                game.ModelEventPetLvlRewardClaimed += OnModelEventPetLvlRewardClaimed;
                game.petEventManager.ModelEventPetXpUpdated += OnModelEventPetXpUpdated;
                game.ModelEventPetEvolved += OnModelEventPetEvolved;
                game.ModelEventPetAdopted += OnModelEventPetAdopted;
                game.ModelEventPetNameChanged += OnModelEventPetNameChanged;
                game.ModelEventPetChoiceChanged += OnModelEventPetChoiceChanged;
                game.ModelEventPetEventBearDropCurrency += OnModelEventPetEventBearDropCurrency;
                game.ModelEventSkyStoreUpdated += OnModelEventSkyStoreUpdated;
                game.ModelEventSkyStorePurchased += OnModelEventSkyStorePurchased;
            }
            else
            {
                // The removal list mirrors the add list one to one. A handler added above but
                // missing here would keep firing after the view closes.
                game.ModelEventResourceUpdated -= OnModelEventResourceUpdated;
                game.ModelEventPetEventIdChanged -= OnModelEventPetEventIdChanged;
                game.ModelEventOwnedPetUpdated -= OnModelEventOwnedPetUpdated;
                game.petEventManager.ModelEventPetLvlUpdated -= OnModelEventPetLvlUpdated;
                game.ModelEventPetLvlRewardClaimed -= OnModelEventPetLvlRewardClaimed;
                game.petEventManager.ModelEventPetXpUpdated -= OnModelEventPetXpUpdated;
                game.ModelEventPetEvolved -= OnModelEventPetEvolved;
                game.ModelEventPetAdopted -= OnModelEventPetAdopted;
                game.ModelEventPetNameChanged -= OnModelEventPetNameChanged;
                game.ModelEventPetChoiceChanged -= OnModelEventPetChoiceChanged;
                game.ModelEventPetEventBearDropCurrency -= OnModelEventPetEventBearDropCurrency;
                game.ModelEventSkyStoreUpdated -= OnModelEventSkyStoreUpdated;
                game.ModelEventSkyStorePurchased -= OnModelEventSkyStorePurchased;
            }
        }

        /// <summary>
        /// Replaces the stored game and gameView before the Ext open logic runs, but unlike
        /// Initialize it subscribes to nothing.
        /// </summary>
        public void OnOpen(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIPetIncubatorViewExt.OnOpen(game, gameView, this);
        }

        /// <summary>
        /// Reuses the stored game and gameView, which are null if neither Initialize nor the
        /// two-argument OnOpen has run.
        /// </summary>
        public override void OnOpen() => UIPetIncubatorViewExt.OnOpen(game, gameView, this);

        /// <summary>
        /// Unsubscribes before the Ext close logic runs. A later OnUnload unsubscribes again, which
        /// is harmless because removing an absent handler does nothing.
        /// </summary>
        public override void OnClose()
        {
            ListenToModelEvents(false);
            UIPetIncubatorViewExt.OnClose(game, gameView, this);
        }
        /// <summary>
        /// Also unsubscribes, so unloading without a close still leaves no handlers on game.
        /// </summary>
        public void OnUnload()
        {
            ListenToModelEvents(false);
            UIPetIncubatorViewExt.OnUnload(game, gameView, this);
        }
        /// <summary>
        /// Each of these one-line handlers adds nothing of its own: it hands the stored game,
        /// gameView, this view and any event data to the Ext method of the same name.
        /// </summary>
        public override void OnCloseButtonClick() => UIPetIncubatorViewExt.OnCloseButtonClick(game, gameView, this);
        public void OnUpdateFourFPS() => UIPetIncubatorViewExt.OnUpdateFourFPS(game, gameView, this);
        public void OnAdoptButtonClick() => UIPetIncubatorViewExt.OnAdoptButtonClick(game, gameView, this);
        public void OnNameEditButtonClick() => UIPetIncubatorViewExt.OnNameEditButtonClick(game, gameView, this);
        public void OnCrateInfoButtonClick() => UIPetIncubatorViewExt.OnCrateInfoButtonClick(game, gameView, this);
        public void OnModelEventResourceUpdated(ModelEventResourceUpdatedData eventData) => UIPetIncubatorViewExt.OnModelEventResourceUpdated(game, gameView, this, eventData);
        public void OnModelEventPetEventIdChanged(ModelEventPetEventIdChangedData eventData) => UIPetIncubatorViewExt.OnModelEventPetEventIdChanged(game, gameView, this, eventData);
        public void OnModelEventOwnedPetUpdated(ModelEventOwnedPetUpdatedData eventData) => UIPetIncubatorViewExt.OnModelEventOwnedPetUpdated(game, gameView, this, eventData);
        public void OnModelEventPetLvlUpdated(ModelEventPetLvlUpdatedData eventData) => UIPetIncubatorViewExt.OnModelEventPetLvlUpdated(game, gameView, this, eventData);
        public void OnModelEventPetLvlRewardClaimed(ModelEventPetLvlRewardClaimedData eventData) => UIPetIncubatorViewExt.OnModelEventPetLvlRewardClaimed(game, gameView, this, eventData);
        public void OnModelEventPetXpUpdated(ModelEventPetXpUpdatedData eventData) => UIPetIncubatorViewExt.OnModelEventPetXpUpdated(game, gameView, this, eventData);
        public void OnModelEventPetEvolved(ModelEventPetEvolvedData eventData) => UIPetIncubatorViewExt.OnModelEventPetEvolved(game, gameView, this, eventData);
        public void OnModelEventPetAdopted(ModelEventPetAdoptedData eventData) => UIPetIncubatorViewExt.OnModelEventPetAdopted(game, gameView, this, eventData);
        public void OnModelEventPetNameChanged(ModelEventPetNameChangedData eventData) => UIPetIncubatorViewExt.OnModelEventPetNameChanged(game, gameView, this, eventData);
        /// <summary>
        /// The five feed-button callbacks are separate entry points from feedButton's press
        /// handling, so any state one of them leaves for another must sit on this view.
        /// </summary>
        public void OnFeedButtonPress() => UIPetIncubatorViewExt.OnFeedButtonPress(game, gameView, this);
        public void OnFeedLongPressStart() => UIPetIncubatorViewExt.OnFeedLongPressStart(game, gameView, this);
        public void OnFeedButtonPressTick() => UIPetIncubatorViewExt.OnFeedButtonPressTick(game, gameView, this);
        public void OnFeedLongPressEnd() => UIPetIncubatorViewExt.OnFeedLongPressEnd(game, gameView, this);
        public void OnFeedButtonRelease() => UIPetIncubatorViewExt.OnFeedButtonRelease(game, gameView, this);
        public void OnModelEventPetChoiceChanged(ModelEventPetChoiceChangedData eventData) => UIPetIncubatorViewExt.OnModelEventPetChoiceChanged(game, gameView, this, eventData);
        public void OnModelEventPetEventBearDropCurrency(ModelEventPetEventBearDropCurrencyData eventData) => UIPetIncubatorViewExt.OnModelEventPetEventBearDropCurrency(game, gameView, this, eventData);
        public void OnModelEventSkyStoreUpdated(ModelEventSkyStoreUpdatedData eventData) => UIPetIncubatorViewExt.OnModelEventSkyStoreUpdated(game, gameView, this, eventData);
        public void OnModelEventSkyStorePurchased(ModelEventSkyStorePurchasedData eventData) => UIPetIncubatorViewExt.OnModelEventSkyStorePurchased(game, gameView, this, eventData);
    }
}
