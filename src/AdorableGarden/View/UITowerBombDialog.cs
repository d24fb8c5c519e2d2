using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UITowerBombDialogExt holds its logic.
    /// </summary>
    public class UITowerBombDialog : UIOverlay
    {
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, EventsData.EventMediator mediator, PetTowerData gridData, bool isAdsAvaliable, int defuseGemsCost)
        {
            this.game = game;
            this.gameView = gameView;
            UITowerBombDialogExt.Initialize(game, gameView, this, mediator, gridData, isAdsAvaliable, defuseGemsCost);
        }

        public void OnUnload() => UITowerBombDialogExt.OnUnload(game, gameView, this);
        public void OnGiveUpButtonClick() => UITowerBombDialogExt.OnGiveUpButtonClick(game, gameView, this);
        public void OnDefuseAdsButtonClick() => UITowerBombDialogExt.OnDefuseAdsButtonClick(game, gameView, this);
        public void OnDefuseGemsButtonClick() => UITowerBombDialogExt.OnDefuseGemsButtonClick(game, gameView, this);
    }
}
