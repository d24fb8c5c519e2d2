using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIPetLevelWidgetExt holds its logic.
    /// </summary>
    public class UIPetLevelWidget : MonoBehaviour
    {
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, int evoLvl, int lvl)
        {
            this.game = game;
            this.gameView = gameView;
            UIPetLevelWidgetExt.Initialize(game, gameView, this, evoLvl, lvl);
        }

        public void RefreshRewardCompleteState() => UIPetLevelWidgetExt.RefreshRewardCompleteState(game, gameView, this);
    }
}
