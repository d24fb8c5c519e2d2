using I2.Loc;
using Miraren.UI;
using UnityEngine.UI;
using UnityEngine;
using echo17.EnhancedUI.EnhancedGrid;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// BattlePassTaskCellView; BattlePassTaskCellViewExt holds its logic.
    /// </summary>
    public class BattlePassTaskCellView : MonoBehaviour
    {
        Model.GardenGame game;
        GardenGameView gameView;

        public void Initialize(Model.GardenGame game, GardenGameView gameView, Model.BPTask task)
        {
            this.game = game;
            this.gameView = gameView;
            BattlePassTaskCellViewExt.Initialize(game, gameView, this, task);
        }

        public void OnModelEventBattlePassTaskProgressed(Model.BPTask task) => BattlePassTaskCellViewExt.OnModelEventBattlePassTaskProgressed(game, gameView, this, task);

        public void OnModelEventBattlePassTaskCompleted(Model.BPTask task) => BattlePassTaskCellViewExt.OnModelEventBattlePassTaskCompleted(game, gameView, this, task);

        public void OnClaimButtonClick() => BattlePassTaskCellViewExt.OnClaimButtonClick(game, gameView, this);
    }
}
