using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// StoreItemInfoMergeExt holds its logic.
    /// </summary>
    public class StoreItemInfoMerge : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            StoreItemInfoMergeExt.OnInitialize(game, gameView, this);
        }

        public void OnInfoButtonClick() => StoreItemInfoMergeExt.OnInfoButtonClick(game, gameView, this);
        public void UpdateAlert() => StoreItemInfoMergeExt.UpdateAlert(game, gameView, this);
    }
}
