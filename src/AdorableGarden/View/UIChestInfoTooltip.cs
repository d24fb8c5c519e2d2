using I2.Loc;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.Util.Config;
using Miraren.Util;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIChestInfoTooltip; UIChestInfoTooltipExt holds its logic.
    /// </summary>
    public class UIChestInfoTooltip : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIChestInfoTooltipExt.OnInitialize(game, gameView, this);
        }

        public void OnButtonClick() => UIChestInfoTooltipExt.OnButtonClick(game, gameView, this);
    }
}
