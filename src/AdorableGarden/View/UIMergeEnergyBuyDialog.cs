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
    public class UIMergeEnergyBuyDialog : UIOverlay
    {
        public SkySpecialOffer AdsOffer { get; set; }
        public SkySpecialOffer GemOffer { get; set; }
        public UICostButton adClaimButton;
        public UICostButton gemClaimButton;
        public UIUnitInfo unitInfo;

        HouseGame game;
        HouseGameView gameView;

        public void Initialize(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIMergeEnergyBuyDialogExt.Initialize(game, gameView, this);
        }

        public void OnUnload() => UIMergeEnergyBuyDialogExt.OnUnload(game, gameView, this);
        public override void OnClose() => UIMergeEnergyBuyDialogExt.OnClose(game, gameView, this);
        public void OnClaimButtonClick() => UIMergeEnergyBuyDialogExt.OnClaimButtonClick(game, gameView, this);
        public void OnPremiumClaimButtonClick() => UIMergeEnergyBuyDialogExt.OnPremiumClaimButtonClick(game, gameView, this);
        public void OnModelEventMergeEventIdChanged(ModelEventMergeEventIdChangedData eventData) => UIMergeEnergyBuyDialogExt.OnModelEventMergeEventIdChanged(game, gameView, this, eventData);
        public void OnModelEventMergeEnergyChanged(ModelEventMergeEnergyChangedData eventData) => UIMergeEnergyBuyDialogExt.OnModelEventMergeEnergyChanged(game, gameView, this, eventData);
        public void OnModelEventSkyStoreUpdated(ModelEventSkyStoreUpdatedData eventData) => UIMergeEnergyBuyDialogExt.OnModelEventSkyStoreUpdated(game, gameView, this, eventData);
        public void OnModelEventSkyStorePurchased(ModelEventSkyStorePurchasedData eventData) => UIMergeEnergyBuyDialogExt.OnModelEventSkyStorePurchased(game, gameView, this, eventData);
    }
}
