using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// PetSpriteExt holds its logic.
    /// </summary>
    public class PetSprite : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            PetSpriteExt.OnInitialize(game, gameView, this);
        }

        public void UpdateOutfit(PetOutfitSlot outfitSlot) => PetSpriteExt.UpdateOutfit(game, gameView, this, outfitSlot);
    }
}
