using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using EnhancedUI.EnhancedScroller;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// OutfitPetCellExt holds its logic.
    /// </summary>
    public class OutfitPetCell : EnhancedScrollerCellView
    {
        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            OutfitPetCellExt.OnInitialize(game, gameView, this);
        }

        public void Refresh(string petId) => OutfitPetCellExt.Refresh(game, gameView, this, petId);
    }
}
