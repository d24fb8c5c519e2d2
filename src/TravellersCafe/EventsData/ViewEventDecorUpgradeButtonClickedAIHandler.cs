/*
 * Opens the decor upgrade overlay for the room the player is currently in, using the prefab chosen
 * by the current A/B test data. Once the last basic tutorial is complete, a recommended
 * build-decor guided task, if there is one, supplies a slot and a decor to preselect. Otherwise
 * both stay null.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ViewEventDecorUpgradeButtonClickedAIHandler : ViewEventAIHandler
    {
        protected override void ExecuteInternal(GameLogicContext context, EventData myEventData)
        {
            var data = (ViewEventDecorUpgradeButtonClickedData)myEventData;
            var game = context.game;
            var prefab = MonoBehaviourSingleton<ABTestManager>.instance.GetData().decorUpgradeViewPrefab;
            DecorUpgradeView decorUpgradeView = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<DecorUpgradeView>(prefab);

            string decorSlotId = null;
            string decorId = null;

            // Before that tutorial is complete, no recommendation is requested, so the view opens
            // with nothing preselected.
            if(context.game.tutorialManager.IsTutorialComplete(CoreGameSettings.GetSettings().lastBasicTutorialId))
            {
                var guidedTask = context.GetRecommendedDecorBuild() as GuidedTaskBuildDecor;
                if(guidedTask != null)
                {
                    decorSlotId = guidedTask.decorSlotId;
                    decorId = guidedTask.decorId;
                }
            }
            decorUpgradeView.Initialize(game, context.view, game.CurRoomId, decorSlotId, decorId);
            decorUpgradeView.Open();
        }
    }
}
