/*
 * Completes the current guided task when the view requests it, then replaces it with a new task. A
 * missing task, a missing controller or an unfinished task throws an exception instead of
 * returning quietly. Rewards play as a loot gain animation and are granted in its completion
 * callback. The task's uid is recorded once in the completed list, and the newly generated task
 * gets an immediate update.
 */
using System;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ViewEventGuidedTaskCompleteRequestedAIHandler : ViewEventAIHandler
    {
        protected override void ExecuteInternal(GameLogicContext context, EventData myEventData)
        {
            var _ = (ViewEventGuidedTaskCompleteRequestedData) myEventData;
            var gt = context.game.questManager.guidedTask;
            if (gt == null)
            {
                throw new UnityException("[ViewEventGuidedTaskCompleteRequestedAIHandler].ExecuteInternal GuidedTask is null");
            }

            var gtc = GuidedTaskController.GetGuidedTaskController(gt);
            if (gtc == null)
            {
                throw new UnityException("[ViewEventGuidedTaskCompleteRequestedAIHandler].ExecuteInternal Could not find Controller: " + gt.GetType());
            }

            if (!gtc.IsComplete(gt, context.game))
            {
                throw new UnityException("[ViewEventGuidedTaskcompleteRequestAIHandler].ExecuteInternal GuidedTask not complete");
            }

            if (gt.reward != null)
            {
                var lootGainSubView = context.view.GetSubView<LootGainSubView>();
                // The reward is read into a local here, so the callback grants this task's reward
                // even if the guided task has been replaced by the time the callback runs.
                var rewards = context.game.questManager.guidedTask.reward;
                lootGainSubView.PlayLootGain(context.game, context.view, gt.reward, null,
                    new LootGainSubView.LootGainOverlayOptions(), true, new LootGainSubView.FlyupOptions(), () =>
                    {
                        context.game.GrantLoot(rewards);
                    });
            }

            // Tasks without a uid are not recorded, and the Contains check keeps each uid in the
            // list at most once.
            if (!string.IsNullOrEmpty(gt.uid) && !context.game.questManager.completedTasks.Contains(gt.uid))
            {
                context.game.questManager.completedTasks.Add(gt.uid);
            }

            context.GenerateAndSetNewGuidedTask();
            // Runs one update on the new task straight away instead of waiting for the next
            // regular tick; if no new task was generated, nothing is updated.
            if (context.game.questManager.guidedTask != null)
            {
                GuidedTaskController.GetGuidedTaskController(context.game.questManager.guidedTask)
                    .OnUpdate10FPS(context.game.questManager.guidedTask, context);
            }
        }
    }
}
