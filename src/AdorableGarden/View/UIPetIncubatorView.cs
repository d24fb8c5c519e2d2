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
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIPetIncubatorViewExt holds its logic.
    /// </summary>
    public class UIPetIncubatorView : UIOverlay
    {
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIPetIncubatorViewExt.Initialize(game, gameView, this);
        }

        public void OnOpen(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIPetIncubatorViewExt.OnOpen(game, gameView, this);
        }

        public void OnClose() => UIPetIncubatorViewExt.OnClose(game, gameView, this);
        public void OnUnload() => UIPetIncubatorViewExt.OnUnload(game, gameView, this);
        public void OnCloseButtonClick() => UIPetIncubatorViewExt.OnCloseButtonClick(game, gameView, this);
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
