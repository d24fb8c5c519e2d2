/*
 * Shows the battle pass tasks in anchor cells, with a refresh timer. It forwards setup, teardown,
 * the quarter-second tick and the three task model events to BattlePassTaskWidgetExt. Initialize
 * must run first, because every forwarded call passes the game and view it stores.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The battle pass tasks, one per anchor cell, and the refresh countdown while there are none
    /// (BattlePassTaskWidgetExt).
    /// </summary>
    public class BattlePassTaskWidget : MonoBehaviour
    {
        public UIAnchor[] anchorQuestCellViews;
        public GameObject timerPanel;
        public TMP_Text timerText;
        public List<BPTask> Tasks;
        /// <summary>
        /// Public so other code can keep a running Unity coroutine here and later check or stop it.
        /// </summary>
        public Coroutine CompleteQuestCoroutine;

        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, bool isDelayLoad = false)
        {
            // The game and view are stored before the Ext call, so the later one-line forwarders
            // have them as well.
            this.game = game;
            this.gameView = gameView;
            BattlePassTaskWidgetExt.Initialize(game, gameView, this, isDelayLoad);
        }

        public void Unload() => BattlePassTaskWidgetExt.OnUnload(game, gameView, this);

        public void OnUpdateFourFPS() => BattlePassTaskWidgetExt.OnUpdateFourFPS(game, gameView, this);

        public void OnModelEventBattlePassTaskAdded(ModelEventBattlePassTaskAddedData eventData) => BattlePassTaskWidgetExt.OnModelEventBattlePassTaskAdded(game, gameView, this, eventData);

        public void OnModelEventBattlePassTaskProgressed(ModelEventBattlePassTaskProgressedData eventData) => BattlePassTaskWidgetExt.OnModelEventBattlePassTaskProgressed(game, gameView, this, eventData);

        public void OnModelEventBattlePassTaskCompleted(ModelEventBattlePassTaskCompletedData eventData) => BattlePassTaskWidgetExt.OnModelEventBattlePassTaskCompleted(game, gameView, this, eventData);
    }
}
