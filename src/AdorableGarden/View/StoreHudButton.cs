using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden;
using Miraren.SkyStore;
using Miraren.Util;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// StoreHudButton; StoreHudButtonExt holds its logic.
    /// </summary>
    public class StoreHudButton : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            StoreHudButtonExt.OnInitialize(game, gameView, this);
        }

        public void OnButtonClick() => StoreHudButtonExt.OnButtonClick(game, gameView, this);

        public void OnModelEventSkyStoreUpdated(ModelEventSkyStoreUpdatedData eventData) => StoreHudButtonExt.OnModelEventSkyStoreUpdated(game, gameView, this, eventData);

        public void UpdateAlert() => StoreHudButtonExt.UpdateAlert(game, gameView, this);
    }
}
