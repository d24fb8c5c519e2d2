using DG.Tweening;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util.Config;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// LteHudButtonsExt holds its logic.
    /// </summary>
    public class LteHudButtons : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            LteHudButtonsExt.OnInitialize(game, gameView, this);
        }

    }
}
