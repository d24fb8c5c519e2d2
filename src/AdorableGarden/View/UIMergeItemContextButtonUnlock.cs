using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIMergeItemContextButtonUnlockExt holds its logic.
    /// </summary>
    public class UIMergeItemContextButtonUnlock : MonoBehaviour
    {
        HouseGame game;
        HouseGameView gameView;

        public void OnInitialize(HouseGame game, HouseGameView gameView, MergeItem item, MergeBoard board)
        {
            this.game = game;
            this.gameView = gameView;
            UIMergeItemContextButtonUnlockExt.OnInitialize(game, gameView, this, item, board);
        }

        public void OnClick(MergeItem item, MergeBoard board) => UIMergeItemContextButtonUnlockExt.OnClick(game, gameView, this, item, board);
        public void OnUnload(MergeItem item, MergeBoard board) => UIMergeItemContextButtonUnlockExt.OnUnload(game, gameView, this, item, board);
    }
}
