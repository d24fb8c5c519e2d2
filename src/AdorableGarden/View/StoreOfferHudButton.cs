using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.SkyStore;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// StoreOfferHudButton; StoreOfferHudButtonExt holds its logic.
    /// </summary>
    public class StoreOfferHudButton : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, SkySpecialOfferSetBase offerSet, string offerId)
        {
            this.game = game;
            this.gameView = gameView;
            StoreOfferHudButtonExt.Initialize(game, gameView, this, offerSet, offerId);
        }

        public void OnUpdateFourFPS() => StoreOfferHudButtonExt.OnUpdateFourFPS(game, gameView, this);

        public void OnButtonClick() => StoreOfferHudButtonExt.OnButtonClick(game, gameView, this);
    }
}
