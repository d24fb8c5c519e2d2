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

        /// <summary>
        /// A blank prefab has no parts: each is a blank child, the open buttons (with their labels)
        /// running their clicks.
        /// </summary>
        void Awake()
        {
            Miraren.TravellersCafe.View.BlankPrefabParts.Add(Miraren.TravellersCafe.View.BlankPrefabParts.Add(this).multiOpenButton).onClick.AddListener(OnMultiOpenButtonClick);
            Miraren.TravellersCafe.View.BlankPrefabParts.Add(singleOpenButton).onClick.AddListener(OnSingleOpenButtonClick);
        }

        public void Initialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            game.ModelEventLootBoxOpened -= OnModelEventLootBoxOpened;
            game.ModelEventLootBoxOpened += OnModelEventLootBoxOpened;
            LootBoxSelectViewExt.Initialize(game, gameView, this);
        }

        /// <summary>
        /// Closed, the screen no longer hears the boxes opened.
        /// </summary>
        public override void OnClose() => game.ModelEventLootBoxOpened -= OnModelEventLootBoxOpened;

        public void OnMultiOpenButtonClick() => LootBoxSelectViewExt.OnMultiOpenButtonClick(game, gameView, this);

        public void OnSingleOpenButtonClick() => LootBoxSelectViewExt.OnSingleOpenButtonClick(game, gameView, this);

        public void OnModelEventLootBoxOpened(ModelEventLootBoxOpenedData eventData) => LootBoxSelectViewExt.OnModelEventLootBoxOpened(game, gameView, this, eventData);
    }
}
