using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.UI;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View.LiveEvent.HarvestSpice
{
    /// <summary>
    /// Out of digs with candies still hidden: offers more digs for an ad or for gems, or ends the game.
    /// </summary>
    public class HarvestSpiceMissedCandiesDialog : UIOverlay
    {
        public HarvestSpiceCollectedTreasureListView treasureListView;
        public Button cancelButton;
        public UIButton adsButton;
        public UIChest adsCost;
        public UIButton gemsButton;
        public UIChest gemsCost;
        public System.Action onCancel;
        public System.Action onWatchAdsButtonClick;
        public System.Action onUseGemsButtonClick;

        public bool IsContinue { get; set; }
        public LootData.Chest GemsCost { get; private set; }

        CoreGame game;
        CoreGameView gameView;

        /// <summary>
        /// A blank prefab has no parts: they are made here, the cancel button closing the dialog and the ads and gems
        /// buttons asking for more digs.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            BlankPrefabParts.Add(adsButton);
            BlankPrefabParts.Add(gemsButton);
            cancelButton.onClick.AddListener(Close);
            adsButton.onClick.AddListener(OnWatchAdsButtonClick);
            gemsButton.onClick.AddListener(OnUseGemsButtonClick);
        }

        public void Initialize(CoreGame game, CoreGameView gameView, List<HarvestSpiceTreasure> foundTreasures, List<HarvestSpiceTreasure> hiddenTreasures,
            int adsMovesCount, int gemsMovesCount, LootData.Chest gemsCost)
        {
            this.game = game;
            this.gameView = gameView;
            GemsCost = gemsCost;
            HarvestSpiceMissedCandiesDialogController.OnInitialize(game, gameView, this, foundTreasures, hiddenTreasures, adsMovesCount, gemsMovesCount, gemsCost);
        }

        public override void OnClose() => HarvestSpiceMissedCandiesDialogController.OnClose(game, gameView, this);
        public void OnWatchAdsButtonClick() => HarvestSpiceMissedCandiesDialogController.OnWatchAdsButtonClick(game, gameView, this);
        public void OnUseGemsButtonClick() => HarvestSpiceMissedCandiesDialogController.OnUseGemsButtonClick(game, gameView, this);
        public void OnContinue() => HarvestSpiceMissedCandiesDialogController.OnContinue(this);
    }
}
