using I2.Loc;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using Miraren.View;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// BattlePassTaskWidget; BattlePassTaskWidgetExt holds its logic.
    /// </summary>
    public class BattlePassTaskWidget : MonoBehaviour
    {
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, bool isDelayLoad)
        {
            this.game = game;
            this.gameView = gameView;
            BattlePassTaskWidgetExt.Initialize(game, gameView, this, isDelayLoad);
        }

        public void OnUnload() => BattlePassTaskWidgetExt.OnUnload(game, gameView, this);

        public void OnUpdateFourFPS() => BattlePassTaskWidgetExt.OnUpdateFourFPS(game, gameView, this);

        public void OnModelEventBattlePassTaskAdded(ModelEventBattlePassTaskAddedData eventData) => BattlePassTaskWidgetExt.OnModelEventBattlePassTaskAdded(game, gameView, this, eventData);

        public void OnModelEventBattlePassTaskProgressed(ModelEventBattlePassTaskProgressedData eventData) => BattlePassTaskWidgetExt.OnModelEventBattlePassTaskProgressed(game, gameView, this, eventData);

        public void OnModelEventBattlePassTaskCompleted(ModelEventBattlePassTaskCompletedData eventData) => BattlePassTaskWidgetExt.OnModelEventBattlePassTaskCompleted(game, gameView, this, eventData);
    }
}
