using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIDecorShopDecorCell; UIDecorShopDecorCellExt holds its logic.
    /// </summary>
    public partial class UIDecorShopDecorCell : MonoBehaviour
    {
        HouseGame game;
        HouseGameView gameView;
        public void Initialize(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIDecorShopDecorCellExt.Initialize(game, gameView, this);
        }

        public void ApplySoldOutAnimation() => UIDecorShopDecorCellExt.ApplySoldOutAnimation(this);
    }
}
