using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The skin a store offer gives, shown through its skin info.
    /// </summary>
    public class StoreItemInfoSkin : MonoBehaviour
    {
        public UISkinInfo skinInfo;
        public SkySpecialOffer Offer { get; private set; }
        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView, SkySpecialOffer offer)
        {
            this.game = game;
            this.gameView = gameView;
            Offer = offer;
            StoreItemInfoSkinExt.OnInitialize(game, gameView, this);
        }
    }
}
