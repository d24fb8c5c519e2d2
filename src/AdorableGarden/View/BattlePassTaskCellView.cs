/*
 * Displays one BPTask. Initialize stores the game, view and task before BattlePassTaskCellViewExt
 * fills the cell, and the progress, completion and claim calls forward with those references. The
 * progressed and completed handlers receive a task argument that is separate from the stored Task.
 */
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One battle pass task: its description, progress, rewards and claim state
    /// (BattlePassTaskCellViewExt).
    /// </summary>
    public partial class BattlePassTaskCellView : MonoBehaviour
    {
        public TMP_Text descText;
        public UIProgressBar progressBar;
        public UIObjectPool uiRewardPool;
        public GameObject[] completedPanels;
        public GameObject[] notCompletedPanels;
        public GameObject claimedPanel;
        public GameObject notClaimedPanel;
        /// <summary>
        /// Set by Initialize; OnClaimButtonClick passes no task of its own, only this view, which
        /// carries this field.
        /// </summary>
        public BPTask Task;

        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, BPTask task)
        {
            this.game = game;
            this.gameView = gameView;
            Task = task;
            BattlePassTaskCellViewExt.Initialize(game, gameView, this, task);
        }

        public void OnModelEventBattlePassTaskProgressed(BPTask task) => BattlePassTaskCellViewExt.OnModelEventBattlePassTaskProgressed(game, gameView, this, task);

        public void OnModelEventBattlePassTaskCompleted(BPTask task) => BattlePassTaskCellViewExt.OnModelEventBattlePassTaskCompleted(game, gameView, this, task);

        public void OnClaimButtonClick() => BattlePassTaskCellViewExt.OnClaimButtonClick(game, gameView, this);
    }
}
