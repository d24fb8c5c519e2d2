using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIMergeItemContextButtonSellExt holds its logic.
    /// </summary>
    public class UIMergeItemContextButtonSell : MonoBehaviour
    {
        HouseGame game;
        HouseGameView gameView;

        public void OnInitialize(HouseGame game, HouseGameView gameView, MergeItem item, MergeBoard board)
        {
            this.game = game;
            this.gameView = gameView;
            UIMergeItemContextButtonSellExt.OnInitialize(game, gameView, this, item, board);
        }

        public void OnClick(MergeItem item, MergeBoard board) => UIMergeItemContextButtonSellExt.OnClick(game, gameView, this, item, board);
        public void OnUnload(MergeItem item, MergeBoard board) => UIMergeItemContextButtonSellExt.OnUnload(game, gameView, this, item, board);
    }
}
