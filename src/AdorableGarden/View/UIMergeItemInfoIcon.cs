using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIMergeItemInfoIconExt holds its logic.
    /// </summary>
    public class UIMergeItemInfoIcon : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIMergeItemInfoIconExt.OnInitialize(game, gameView, this);
        }

    }
}
