using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UITowerGridBoxWorldViewExt holds its logic.
    /// </summary>
    public class UITowerGridBoxWorldView : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, Vector2Int coord, bool isFancy, bool isRevealed)
        {
            this.game = game;
            this.gameView = gameView;
            UITowerGridBoxWorldViewExt.Initialize(game, gameView, this, coord, isFancy, isRevealed);
        }

    }
}
