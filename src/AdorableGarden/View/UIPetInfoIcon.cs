using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using UnityEngine;
using UnityEngine.Rendering;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIPetInfoIconExt holds its logic.
    /// </summary>
    public class UIPetInfoIcon : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIPetInfoIconExt.OnInitialize(game, gameView, this);
        }

        public void OnUnload() => UIPetInfoIconExt.OnUnload(game, gameView, this);
        public void InitializeWorldSprite() => UIPetInfoIconExt.InitializeWorldSprite(game, gameView, this);
        public UnitSprite GetUnitSprite() => UIPetInfoIconExt.GetUnitSprite(this);
    }
}
