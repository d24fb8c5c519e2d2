using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIPetInfoTierExt holds its logic.
    /// </summary>
    public class UIPetInfoTier : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIPetInfoTierExt.OnInitialize(game, gameView, this);
        }

        public void OnUnload() => UIPetInfoTierExt.OnUnload(game, gameView, this);
    }
}
