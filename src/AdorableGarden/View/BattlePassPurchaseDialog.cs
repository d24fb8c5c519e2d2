using Miraren.AdorableGarden.View;
using Miraren.UI;
using System;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// BattlePassPurchaseDialog; BattlePassPurchaseDialogExt holds its logic.
    /// </summary>
    public class BattlePassPurchaseDialog : UIOverlay
    {
        Model.GardenGame game;
        GardenGameView gameView;

        public void OnUpdateFourFPS() => BattlePassPurchaseDialogExt.OnUpdateFourFPS(game, gameView, this);

        public void Initialize(Model.GardenGame game, GardenGameView gameView, string battlePassId)
        {
            this.game = game;
            this.gameView = gameView;
            BattlePassPurchaseDialogExt.Initialize(game, gameView, this, battlePassId);
        }

        public void OnUnload() => BattlePassPurchaseDialogExt.OnUnload(game, gameView, this);

        public void OnPurchaseButtonClick() => BattlePassPurchaseDialogExt.OnPurchaseButtonClick(game, gameView, this);

        public void OnElitePurchaseButtonClick() => BattlePassPurchaseDialogExt.OnElitePurchaseButtonClick(game, gameView, this);

        public void OnModelEventSkyStorePurchased(EventsData.ModelEventSkyStorePurchasedData eventData) => BattlePassPurchaseDialogExt.OnModelEventSkyStorePurchased(game, gameView, this, eventData);
    }
}
