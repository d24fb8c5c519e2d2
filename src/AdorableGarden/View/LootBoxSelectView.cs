using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;
using Miraren.UI;
using Miraren.Util;
using System.Collections.Generic;
using System.Numerics;
using UnityEngine.Events;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// LootBoxSelectView; LootBoxSelectViewExt holds its logic.
    /// </summary>
    public class LootBoxSelectView : UIOverlay
    {
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            LootBoxSelectViewExt.Initialize(game, gameView, this);
        }

        public void OnMultiOpenButtonClick() => LootBoxSelectViewExt.OnMultiOpenButtonClick(game, gameView, this);

        public void OnSingleOpenButtonClick() => LootBoxSelectViewExt.OnSingleOpenButtonClick(game, gameView, this);

        public void OnModelEventLootBoxOpened(ModelEventLootBoxOpenedData eventData) => LootBoxSelectViewExt.OnModelEventLootBoxOpened(game, gameView, this, eventData);
    }
}
