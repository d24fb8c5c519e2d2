using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util;
using System;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIMergeItemContextButtonResetCdExt holds its logic.
    /// </summary>
    public class UIMergeItemContextButtonResetCd : MonoBehaviour
    {
        HouseGame game;
        HouseGameView gameView;

        public void OnInitialize(HouseGame game, HouseGameView gameView, MergeItem item, MergeBoard board)
        {
            this.game = game;
            this.gameView = gameView;
            UIMergeItemContextButtonResetCdExt.OnInitialize(game, gameView, this, item, board);
        }

        public void OnUpdateFourFPS() => UIMergeItemContextButtonResetCdExt.OnUpdateFourFPS(game, gameView, this);
        public void OnClick(MergeItem item, MergeBoard board) => UIMergeItemContextButtonResetCdExt.OnClick(game, gameView, this, item, board);
        public void OnUnload(MergeItem item, MergeBoard board) => UIMergeItemContextButtonResetCdExt.OnUnload(game, gameView, this, item, board);
    }
}
