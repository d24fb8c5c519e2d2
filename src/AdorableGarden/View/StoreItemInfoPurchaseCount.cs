using I2.Loc;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden;
using Miraren.SkyStore;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// StoreItemInfoPurchaseCount; StoreItemInfoPurchaseCountExt holds its logic.
    /// </summary>
    public class StoreItemInfoPurchaseCount : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            StoreItemInfoPurchaseCountExt.OnInitialize(game, gameView, this);
        }
    }
}
