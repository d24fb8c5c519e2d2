using I2.Loc;
using Miraren;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.View;
using System;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIFestivalEventViewExt holds its logic.
    /// </summary>
    public class UIFestivalEventView : UIOverlay
    {
        HouseGame game;
        HouseGameView gameView;

        public void OnUnload() => UIFestivalEventViewExt.OnUnload(game, gameView, this);
        public void OnUpdateFourFPS() => UIFestivalEventViewExt.OnUpdateFourFPS(game, gameView, this);
        public void OnOpen(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIFestivalEventViewExt.OnOpen(game, gameView, this);
        }

        public void OnClose() => UIFestivalEventViewExt.OnClose(game, gameView, this);
        public void OnCloseButtonClick() => UIFestivalEventViewExt.OnCloseButtonClick(game, gameView, this);
        public void OnModelEventResourceUpdated(ModelEventResourceUpdatedData eventData) => UIFestivalEventViewExt.OnModelEventResourceUpdated(game, gameView, this, eventData);
        public void OnModelEventFestivalChanged(ModelEventFestivalChangedData eventData) => UIFestivalEventViewExt.OnModelEventFestivalChanged(game, gameView, this, eventData);
        public void OnModelEventSkyStoreUpdated(ModelEventSkyStoreUpdatedData eventData) => UIFestivalEventViewExt.OnModelEventSkyStoreUpdated(game, gameView, this, eventData);
        public void OnModelEventSkyStorePurchased(ModelEventSkyStorePurchasedData eventData) => UIFestivalEventViewExt.OnModelEventSkyStorePurchased(game, gameView, this, eventData);
    }
}
