using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Analytics;
using Miraren.SkyStore;
using Miraren.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIMergeEventViewExt holds its logic.
    /// </summary>
    public class UIMergeEventView : UIOverlay
    {
        HouseGame game;
        HouseGameView gameView;

        public void Initialize(HouseGame game, HouseGameView gameView, string eventId)
        {
            this.game = game;
            this.gameView = gameView;
            UIMergeEventViewExt.Initialize(game, gameView, this, eventId);
        }

        public void OnUpdateFourFPS() => UIMergeEventViewExt.OnUpdateFourFPS(game, gameView, this);
        public void OnUnload() => UIMergeEventViewExt.OnUnload(game, gameView, this);
        public void OnModelEventMergeEventIdChanged(ModelEventMergeEventIdChangedData eventData) => UIMergeEventViewExt.OnModelEventMergeEventIdChanged(game, gameView, this, eventData);
        public void OnModelEventSkyStoreUpdated(ModelEventSkyStoreUpdatedData eventData) => UIMergeEventViewExt.OnModelEventSkyStoreUpdated(game, gameView, this, eventData);
        public void OnModelEventSkyStorePurchased(ModelEventSkyStorePurchasedData eventData) => UIMergeEventViewExt.OnModelEventSkyStorePurchased(game, gameView, this, eventData);
        public void OnModelEventMergeOrdersUpdated(ModelEventMergeOrdersUpdatedData eventData) => UIMergeEventViewExt.OnModelEventMergeOrdersUpdated(game, gameView, this, eventData);
        public void OnModelEventMergeOrderComplete(ModelEventMergeOrderCompleteData eventData) => UIMergeEventViewExt.OnModelEventMergeOrderComplete(game, gameView, this, eventData);
        public void OnModelEventMergeCreateItem(ModelEventMergeCreateItemData eventData) => UIMergeEventViewExt.OnModelEventMergeCreateItem(game, gameView, this, eventData);
        public void OnModelEventMergeDeleteItem(ModelEventMergeDeleteItemData eventData) => UIMergeEventViewExt.OnModelEventMergeDeleteItem(game, gameView, this, eventData);
        public void OnModelEventMergeSpawnItem(ModelEventMergeSpawnItemData eventData) => UIMergeEventViewExt.OnModelEventMergeSpawnItem(game, gameView, this, eventData);
        public void OnModelEventMergeItemStatusChanged(ModelEventMergeItemStatusChangedData eventData) => UIMergeEventViewExt.OnModelEventMergeItemStatusChanged(game, gameView, this, eventData);
        public void OnModelEventMergeOrderDetailChanged(ModelEventMergeOrderDetailChangedData eventData) => UIMergeEventViewExt.OnModelEventMergeOrderDetailChanged(game, gameView, this, eventData);
        public void OnModelEventMergeOrderSortingChanged(ModelEventMergeOrderSortingChangedData eventData) => UIMergeEventViewExt.OnModelEventMergeOrderSortingChanged(game, gameView, this, eventData);
        public void OnModelEventMergeBoardLootGain(ModelEventMergeBoardLootGainData eventData) => UIMergeEventViewExt.OnModelEventMergeBoardLootGain(game, gameView, this, eventData);
    }
}
