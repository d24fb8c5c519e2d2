using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIMergeItemContextButtonEvolveExt holds its logic.
    /// </summary>
    public class UIMergeItemContextButtonEvolve : MonoBehaviour
    {
        HouseGame game;
        HouseGameView gameView;

        public void OnInitialize(HouseGame game, HouseGameView gameView, MergeItem item, MergeBoard board)
        {
            this.game = game;
            this.gameView = gameView;
            UIMergeItemContextButtonEvolveExt.OnInitialize(game, gameView, this, item, board);
        }

        public void OnClick(MergeItem item, MergeBoard board) => UIMergeItemContextButtonEvolveExt.OnClick(game, gameView, this, item, board);
        public void OnUnload(MergeItem item, MergeBoard board) => UIMergeItemContextButtonEvolveExt.OnUnload(game, gameView, this, item, board);
    }
}
