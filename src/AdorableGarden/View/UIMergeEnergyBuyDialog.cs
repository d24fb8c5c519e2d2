/*
 * A dialog with two store offers, two cost buttons to claim them and a unit display. Initialize
 * subscribes four game events before UIMergeEnergyBuyDialogExt sets up the dialog. OnClose removes
 * the same four, then runs the extension's close and then OnUnload. The claim clicks and all four
 * events simply forward to the extension with the stored game and view. Each Initialize needs
 * exactly one OnClose, because delegates combine duplicates: initializing twice without closing
 * makes every handler run twice.
 */
using DG.Tweening;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.View;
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
    /// UIMergeEnergyBuyDialogExt holds its logic.
    /// </summary>
    public partial class UIMergeEnergyBuyDialog : UIOverlay
    {
        public SkySpecialOffer AdsOffer { get; set; }
        public SkySpecialOffer GemOffer { get; set; }
        public UICostButton adClaimButton;
        public UICostButton gemClaimButton;
        public UIUnitInfo unitInfo;

        /// <summary>
        /// Null until Initialize. OnClose reads game to unsubscribe, so the dialog must be
        /// initialized before it is closed.
        /// </summary>
        HouseGame game;
        HouseGameView gameView;

        public void Initialize(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            // From here until it closes, the dialog follows the event, the energy and the store: the
            // store's update it asks for fills its claim buttons.
            game.ModelEventMergeEventIdChanged += OnModelEventMergeEventIdChanged;
            game.ModelEventMergeEnergyChanged += OnModelEventMergeEnergyChanged;
            game.ModelEventSkyStoreUpdated += OnModelEventSkyStoreUpdated;
            game.ModelEventSkyStorePurchased += OnModelEventSkyStorePurchased;
            // Runs after the subscriptions, so an energy or store event raised during setup
            // already reaches the dialog.
            UIMergeEnergyBuyDialogExt.Initialize(game, gameView, this);
        }

        /// <summary>
        /// Also called at the end of OnClose, so calling it yourself after a close runs it twice.
        /// </summary>
        public void OnUnload() => UIMergeEnergyBuyDialogExt.OnUnload(game, gameView, this);

        /// <summary>
        /// Once closed it no longer follows them, and releases what it filled.
        /// </summary>
        public override void OnClose()
        {
            game.ModelEventMergeEventIdChanged -= OnModelEventMergeEventIdChanged;
            game.ModelEventMergeEnergyChanged -= OnModelEventMergeEnergyChanged;
            game.ModelEventSkyStoreUpdated -= OnModelEventSkyStoreUpdated;
            game.ModelEventSkyStorePurchased -= OnModelEventSkyStorePurchased;
            // Runs after all four handlers are gone, and before OnUnload, so no model event can
            // reach the dialog during teardown.
            UIMergeEnergyBuyDialogExt.OnClose(game, gameView, this);
            OnUnload();
        }
        /// <summary>
        /// Both claim clicks go to the extension with the stored game and view; the dialog must
        /// already be initialized.
        /// </summary>
        public void OnClaimButtonClick() => UIMergeEnergyBuyDialogExt.OnClaimButtonClick(game, gameView, this);
        public void OnPremiumClaimButtonClick() => UIMergeEnergyBuyDialogExt.OnPremiumClaimButtonClick(game, gameView, this);
        public void OnModelEventMergeEventIdChanged(ModelEventMergeEventIdChangedData eventData) => UIMergeEnergyBuyDialogExt.OnModelEventMergeEventIdChanged(game, gameView, this, eventData);
        public void OnModelEventMergeEnergyChanged(ModelEventMergeEnergyChangedData eventData) => UIMergeEnergyBuyDialogExt.OnModelEventMergeEnergyChanged(game, gameView, this, eventData);
        public void OnModelEventSkyStoreUpdated(ModelEventSkyStoreUpdatedData eventData) => UIMergeEnergyBuyDialogExt.OnModelEventSkyStoreUpdated(game, gameView, this, eventData);
        public void OnModelEventSkyStorePurchased(ModelEventSkyStorePurchasedData eventData) => UIMergeEnergyBuyDialogExt.OnModelEventSkyStorePurchased(game, gameView, this, eventData);
    }
}
