/*
 * Drives the battle pass quest panel. It copies up to three tasks from the game's battle pass
 * manager into the widget's Tasks list and binds one anchor cell view per task. When that list is
 * empty, it shows a countdown to the next task refresh instead. A progress event goes only to the
 * matching cell, while a completion starts a coroutine: it updates the cell, flies the rewards up,
 * waits until the battle pass view is the front overlay again, pauses, then rebuilds the whole
 * panel. Tasks and CompleteQuestCoroutine are the shared state, and OnUnload clears both so no
 * pending rebuild runs after unload.
 */
using System.Collections;
using System.Collections.Generic;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using I2.Loc;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class BattlePassTaskWidgetExt
    {
        /// <summary>
        /// Upper bound on tasks copied into the widget: with five manager tasks only indices 0 to 2
        /// are shown, and with two tasks only two are shown.
        /// </summary>
        public const int DisplayQuestCount = 3;

        /// <summary>
        /// Data must be built first because both the cell pass and the timer read taskWidget.Tasks.
        /// </summary>
        public static void Initialize(GardenGame game, GardenGameView gameView, BattlePassTaskWidget taskWidget, bool isDelayLoad)
        {
            InitializeData(game, gameView, taskWidget);
            InitializeCellViews(game, gameView, taskWidget, isDelayLoad);
            UpdateTimer(game, taskWidget);
        }

        /// <summary>
        /// Dropping the task list makes UpdateTimer and GetCellViewByTask return early, and
        /// stopping the completion coroutine keeps it from re-initializing the widget later.
        /// </summary>
        public static void OnUnload(GardenGame game, GardenGameView gameView, BattlePassTaskWidget taskWidget)
        {
            foreach (var anchorQuestCellView in taskWidget.anchorQuestCellViews)
            {
                anchorQuestCellView.Unload();
            }

            taskWidget.Tasks = null;
            if (taskWidget.CompleteQuestCoroutine != null)
            {
                taskWidget.StopCoroutine(taskWidget.CompleteQuestCoroutine);
                taskWidget.CompleteQuestCoroutine = null;
            }
        }

        /// <summary>
        /// Only the countdown is refreshed on this tick, because cell contents change through model
        /// events.
        /// </summary>
        public static void OnUpdateFourFPS(GardenGame game, GardenGameView gameView, BattlePassTaskWidget taskWidget)
        {
            UpdateTimer(game, taskWidget);
        }

        /// <summary>
        /// A new task rebuilds the panel from the manager's current list rather than inserting a
        /// single cell.
        /// </summary>
        public static void OnModelEventBattlePassTaskAdded(GardenGame game, GardenGameView gameView, BattlePassTaskWidget taskWidget, ModelEventBattlePassTaskAddedData eventData)
        {
            Initialize(game, gameView, taskWidget, false);
        }

        /// <summary>
        /// Progress is forwarded only when a displayed task shares the event task's taskType, so
        /// tasks beyond the first three are ignored.
        /// </summary>
        public static void OnModelEventBattlePassTaskProgressed(GardenGame game, GardenGameView gameView, BattlePassTaskWidget taskWidget, ModelEventBattlePassTaskProgressedData eventData)
        {
            var taskView = GetCellViewByTask(taskWidget, eventData.curTask);
            if (taskView != null)
            {
                BattlePassTaskCellViewExt.OnModelEventBattlePassTaskProgressed(game, gameView, taskView, eventData.curTask);
            }
        }

        public static void OnModelEventBattlePassTaskCompleted(GardenGame game, GardenGameView gameView, BattlePassTaskWidget taskWidget, ModelEventBattlePassTaskCompletedData eventData)
        {
            // Only one completion sequence runs at a time: a newer completion cancels the older
            // one at whatever step it has reached, and the newer one's final rebuild covers both.
            if (taskWidget.CompleteQuestCoroutine != null)
            {
                taskWidget.StopCoroutine(taskWidget.CompleteQuestCoroutine);
            }

            taskWidget.CompleteQuestCoroutine = taskWidget.StartCoroutine(HandleQuestCompleted(game, gameView, taskWidget, eventData));
        }

        private static void InitializeData(GardenGame game, GardenGameView gameView, BattlePassTaskWidget taskWidget)
        {
            // The existing list is reused when present.
            if (taskWidget.Tasks == null)
            {
                taskWidget.Tasks = new List<BPTask>();
            }
            else
            {
                taskWidget.Tasks.Clear();
            }

            int taskCount = DisplayQuestCount;
            if (game.battlePassManager?.tasks != null)
            {
                int count = game.battlePassManager.tasks.Count;
                // The loop stops at the smaller of DisplayQuestCount and the manager's count: with
                // 2 manager tasks, i reaches 2, hits the break, and Tasks holds 2. A null manager
                // or task list leaves Tasks empty, which makes UpdateTimer show the countdown.
                for (int i = 0; i < taskCount; i++)
                {
                    if (i >= count)
                    {
                        break;
                    }

                    taskWidget.Tasks.Add(game.battlePassManager.tasks[i]);
                }
            }
        }

        private static void InitializeCellViews(GardenGame game, GardenGameView gameView, BattlePassTaskWidget taskWidget, bool isDelayLoad)
        {
            if (taskWidget.Tasks == null)
            {
                return;
            }

            int count = taskWidget.anchorQuestCellViews.Length;
            int taskCount = taskWidget.Tasks.Count;
            // Walks every anchor, not every task. Anchors below Tasks.Count get a cell, created if
            // absent, that is bound to the task at the same index. The rest have their child
            // removed, so with 3 anchors and 1 task, anchors 1 and 2 end up empty.
            for (int i = 0; i < count; i++)
            {
                if (i < taskCount)
                {
                    taskWidget.anchorQuestCellViews[i].AddOrGetChild<BattlePassTaskCellView>().Initialize(game, gameView, taskWidget.Tasks[i]);
                }
                else
                {
                    taskWidget.anchorQuestCellViews[i].RemoveChild();
                }
            }
        }

        private static void UpdateTimer(GardenGame game, BattlePassTaskWidget taskWidget)
        {
            if (taskWidget.Tasks == null)
            {
                return;
            }

            // An empty list means there is nothing to show, so the refresh countdown appears in
            // its place.
            if (taskWidget.Tasks.Count == 0)
            {
                taskWidget.timerPanel.SetActive(true);

                var timeSpan = System.TimeSpan.FromSeconds(game.BattlePassGetSecTillTaskRefresh());
                // Negative remaining seconds are clamped to zero so the text never shows a
                // negative time.
                if (timeSpan < System.TimeSpan.Zero)
                {
                    timeSpan = System.TimeSpan.Zero;
                }

                taskWidget.timerText.SetText(timeSpan.GetTimeSpanString(TimeUtil.TimeSpanFormat.HoursMinutesSeconds));
            }
            else
            {
                taskWidget.timerPanel.SetActive(false);
            }
        }

        /// <summary>
        /// Matches by taskType, not by reference, and returns the first displayed task of that
        /// type. Index i maps straight to anchorQuestCellViews[i], as InitializeCellViews set it
        /// up. Returns null for a null task, a null list or no match.
        /// </summary>
        private static BattlePassTaskCellView GetCellViewByTask(BattlePassTaskWidget taskWidget, BPTask task)
        {
            if (task == null)
            {
                return null;
            }

            if (taskWidget.Tasks != null)
            {
                for (int i = 0; i < taskWidget.Tasks.Count; i++)
                {
                    if (taskWidget.Tasks[i] != null && taskWidget.Tasks[i].taskType == task.taskType)
                    {
                        return taskWidget.anchorQuestCellViews[i].GetChild<BattlePassTaskCellView>();
                    }
                }
            }

            return null;
        }

        private static IEnumerator HandleQuestCompleted(GardenGame game, GardenGameView gameView, BattlePassTaskWidget taskWidget, ModelEventBattlePassTaskCompletedData eventData)
        {
            // Update the completed cell
            var cellView = GetCellViewByTask(taskWidget, eventData.curTask);
            if (cellView != null)
            {
                BattlePassTaskCellViewExt.OnModelEventBattlePassTaskCompleted(game, gameView, cellView, eventData.curTask);
            }

            // Waits one frame after updating the cell, before reward positions are read from its
            // reward pool.
            yield return null;

            // Fly up the rewards
            var lootGainSubView = MetaManager.instance.view.GetSubView<LootGainSubView>();
            var canvasCamera = taskWidget.GetCanvas().worldCamera;
            var rewards = eventData.curTask.rewards;
            // Reward index i doubles as the index into the cell's active reward pool objects, so
            // rewards and pool objects are expected in the same order.
            for (int i = 0; i < rewards.Length; i++)
            {
                var reward = rewards[i];
                // Rewards the loot sub view cannot fly are skipped, as is every reward when no
                // matching cell was found.
                if (cellView != null && lootGainSubView.IsSupportFlyUp(reward.specType))
                {
                    var startObj = cellView.uiRewardPool.GetActiveObject(i);
                    // The icon's world position is turned into screen pixels through the canvas
                    // camera, because FlyUpLoot takes a 2D start point.
                    var startPos = (Vector2)canvasCamera.WorldToScreenPoint(startObj.transform.position);
                    lootGainSubView.FlyUpLoot(game, gameView, reward, startPos);
                }
            }

            // Let the flying up finish running
            var overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            // Polls once per frame until the battle pass view is in front again, and keeps waiting
            // for as long as it is not.
            while (overlaySubView.GetFrontOverlay() is not BattlePassView)
            {
                yield return null;
            }

            // And wait a little for effect
            yield return new WaitForSeconds(1.2f);

            // Re-initialize quests display
            Initialize(game, gameView, taskWidget, false);
            // Clearing the handle marks that no completion sequence is running, so OnUnload and
            // the next completion do not try to stop a finished coroutine.
            taskWidget.CompleteQuestCoroutine = null;
        }
    }
}
