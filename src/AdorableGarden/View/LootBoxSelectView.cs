using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The loot box select screen: the player's keys, and buttons to open one box or all of them
    /// (LootBoxSelectViewExt).
    /// </summary>
    public class LootBoxSelectView : UIOverlay
    {
        public GameObject multiBoxPanel;
        public UIObjectPool multiLooBoxPool;
        public UIButton multiOpenButton;
        public UIButton singleOpenButton;
        public UIChestInfo singleLootBoxInfo;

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
