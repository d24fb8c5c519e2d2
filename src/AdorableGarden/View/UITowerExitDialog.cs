using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UITowerExitDialogExt holds its logic.
    /// </summary>
    public class UITowerExitDialog : UIOverlay
    {
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, PetTowerData gridData, List<LootChest> potentialLoot)
        {
            this.game = game;
            this.gameView = gameView;
            UITowerExitDialogExt.Initialize(game, gameView, this, gridData, potentialLoot);
        }

        public void OnUnload() => UITowerExitDialogExt.OnUnload(game, gameView, this);
        public void OnExitButtonClick() => UITowerExitDialogExt.OnExitButtonClick(game, gameView, this);
        public void OnContinueButtonClick() => UITowerExitDialogExt.OnContinueButtonClick(game, gameView, this);
    }
}
