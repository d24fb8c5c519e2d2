using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// PetBalloonCrateViewExt holds its logic.
    /// </summary>
    public class PetBalloonCrateView : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            PetBalloonCrateViewExt.OnInitialize(game, gameView, this);
        }

        public void OnUnload() => PetBalloonCrateViewExt.OnUnload(game, gameView, this);
        public void OnModelEventFloorChoosenGardener(ModelEventFloorChoosenGardenerData eventData) => PetBalloonCrateViewExt.OnModelEventFloorChoosenGardener(game, gameView, this, eventData);
    }
}
