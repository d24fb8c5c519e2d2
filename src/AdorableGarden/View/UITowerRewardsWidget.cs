using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util;
using System.Linq;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UITowerRewardsWidgetExt holds its logic.
    /// </summary>
    public class UITowerRewardsWidget : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UITowerRewardsWidgetExt.Initialize(game, gameView, this);
        }

        public void AddLoot(LootChest loot, Vector3 sourcePosition) => UITowerRewardsWidgetExt.AddLoot(game, gameView, this, loot, sourcePosition);
        public void OnExitButtonClick() => UITowerRewardsWidgetExt.OnExitButtonClick(game, gameView, this);
    }
}
