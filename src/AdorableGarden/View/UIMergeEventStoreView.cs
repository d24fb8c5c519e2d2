using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util;
using Miraren.View;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIMergeEventStoreViewExt holds its logic.
    /// </summary>
    public class UIMergeEventStoreView : UIOverlay
    {
        HouseGame game;
        HouseGameView gameView;

        public void OnUnload() => UIMergeEventStoreViewExt.OnUnload(game, gameView, this);
        public void OnUpdateFourFPS() => UIMergeEventStoreViewExt.OnUpdateFourFPS(game, gameView, this);
        public void OnOpen(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIMergeEventStoreViewExt.OnOpen(game, gameView, this);
        }

        public void OnClose() => UIMergeEventStoreViewExt.OnClose(game, gameView, this);
        public void OnCloseButtonClick() => UIMergeEventStoreViewExt.OnCloseButtonClick(game, gameView, this);
        public void OnModelEventResourceUpdated(ModelEventResourceUpdatedData eventData) => UIMergeEventStoreViewExt.OnModelEventResourceUpdated(game, gameView, this, eventData);
        public void OnModelEventMergeEventIdChanged(ModelEventMergeEventIdChangedData eventData) => UIMergeEventStoreViewExt.OnModelEventMergeEventIdChanged(game, gameView, this, eventData);
        public void OnModelEventSkyStoreUpdated(ModelEventSkyStoreUpdatedData eventData) => UIMergeEventStoreViewExt.OnModelEventSkyStoreUpdated(game, gameView, this, eventData);
        public void OnModelEventSkyStorePurchased(ModelEventSkyStorePurchasedData eventData) => UIMergeEventStoreViewExt.OnModelEventSkyStorePurchased(game, gameView, this, eventData);
    }
}
