using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIMergeItemInfoViewExt holds its logic.
    /// </summary>
    public class UIMergeItemInfoView : MonoBehaviour
    {
        HouseGame game;
        HouseGameView gameView;

        public void OnInitialize(HouseGame game, HouseGameView gameView, MBItemTemplate itemTemplate)
        {
            this.game = game;
            this.gameView = gameView;
            UIMergeItemInfoViewExt.OnInitialize(game, gameView, this, itemTemplate);
        }

    }
}
