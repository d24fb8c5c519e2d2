using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// ItemView; ItemViewExt holds its logic.
    /// </summary>
    public class ItemView : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            ItemViewExt.OnInitialize(game, gameView, this);
        }

        public void OnUnload() => ItemViewExt.OnUnload(game, gameView, this);

        public void OnPressed() => ItemViewExt.OnPressed(game, gameView, this);
    }
}
