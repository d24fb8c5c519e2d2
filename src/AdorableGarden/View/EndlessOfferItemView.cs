using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// EndlessOfferItemView; EndlessOfferItemViewExt holds its logic.
    /// </summary>
    public class EndlessOfferItemView : MonoBehaviour
    {
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, SkyEndlessOffer offer)
        {
            this.game = game;
            this.gameView = gameView;
            EndlessOfferItemViewExt.Initialize(game, gameView, this, offer);
        }

        public void SetIsCanClaim(bool isCanClaim) => EndlessOfferItemViewExt.SetIsCanClaim(this, isCanClaim);

        public void OnButtonClick() => EndlessOfferItemViewExt.OnButtonClick(this);
    }
}
