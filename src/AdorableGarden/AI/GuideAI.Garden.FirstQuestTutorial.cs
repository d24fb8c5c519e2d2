/*
 * Points a tapping hand at the quest HUD button once the current quest's progress has reached its
 * target on a level-zero garden. It marks the guide completed and logs it to analytics only when
 * that step reports success. IsTrigger gates the start, ExecuteGuide runs the step and records its
 * outcome in state, and OnDone reads that state afterwards.
 */
using System.Collections;
using UnityEngine;

using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.View;
using Miraren.Util;
using Miraren.Analytics;

namespace Miraren.AdorableGarden.AI {
    public class GuideAIGardenFirstQuestTutorialSubController : GuideAISubController {
        public const string TUTORIAL_ID = "GardenFirstQuest";
        /// <summary>
        /// Outcome of the tapping step: -1 means nothing reported, 1 means success and 0 means
        /// failure. OnDone depends on ExecuteGuide having set it first.
        /// </summary>
        private int state = -1;

        public override string GetGuideId() { return TUTORIAL_ID; }

        /// <summary>
        /// Every condition must hold: no other guide running, this guide not yet completed, garden
        /// level zero, the progressive-tutorial stat still zero, and a quest whose curProgress is
        /// at or above tgtProgress (for example 3 of 3). The garden view must also be shown with no
        /// overlay open.
        /// </summary>
        public override bool IsTrigger(GardenLogicContext gardenContext, YardLogicContext yardContext,
            HouseLogicContext houseContext) {

            return
                string.IsNullOrEmpty(gardenContext.Game.guideManager.curGuideId) &&
                !gardenContext.Game.guideManager.completedGuideIds.Contains(this.GetGuideId()) &&
                gardenContext.Game.gardenLvl == 0 &&
                gardenContext.game.playerStatsManager.GetPlayerStat(PlayerStat.PROGRESSIVE_TUTORIALS_FINISHED, 0) == 0 &&
                gardenContext.Game.questManager.quest != null &&
                gardenContext.Game.questManager.quest.curProgress >= gardenContext.Game.questManager.quest.tgtProgress &&
                gardenContext.View.IsViewDisplayed &&
                MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlayCount() == 0;
        }

        public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext,
            YardLogicContext yardContext, HouseLogicContext houseContext) {


            var hud = gardenContext.View.GetSubView<HeadsUpDisplaySubView>();
            var questButton = hud.GetButton<QuestHudButton>();
            var tutView = MetaManager.instance.view.GetSubView<TutorialSubView>().TutorialView;

            // Reset here so that a result left from an earlier run cannot complete the guide when
            // this run never reports one.
            this.state = -1;

            yield return tutView.ShowTappingHand(gardenContext.game, gardenContext.View,
                () => questButton.button,
                new TutorialViewExt.Placement { pos = new Vector2(-75f, -70f) },
                null,
                () => !gardenContext.View.IsViewDisplayed ||
                    ViewUIUtil.IsHaveOverlayOpen(),
                success => { state = success ? 1 : 0; });
        }

        public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext,
            HouseLogicContext houseContext) {
            // Only a reported success (state 1) completes and logs the guide. Failure (0) and no
            // report (-1) both leave it out of completedGuideIds, so IsTrigger can pass again.
            if (state > 0) {
                coreContext.Game.guideManager.SetGuideCompleted(this.GetGuideId());
                SkyAnalyticsSubManager.LogTutorialCompleted(this.GetGuideId());
            }
        }
    }
}
