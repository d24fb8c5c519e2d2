using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIMergeItemContextButtonDeleteExt holds its logic.
    /// </summary>
    public class UIMergeItemContextButtonDelete : MonoBehaviour
    {
        HouseGame game;
        HouseGameView gameView;

        public void OnInitialize(HouseGame game, HouseGameView gameView, MergeItem item, MergeBoard board)
        {
            this.game = game;
            this.gameView = gameView;
            UIMergeItemContextButtonDeleteExt.OnInitialize(game, gameView, this, item, board);
        }

        public void OnClick(MergeItem item, MergeBoard board) => UIMergeItemContextButtonDeleteExt.OnClick(game, gameView, this, item, board);
        public void OnUnload(MergeItem item, MergeBoard board) => UIMergeItemContextButtonDeleteExt.OnUnload(game, gameView, this, item, board);
    }
}
