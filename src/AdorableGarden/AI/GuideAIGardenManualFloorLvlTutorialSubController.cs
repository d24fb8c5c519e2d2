/*
 * Prompts the player to tap the first crop floor and level it up by hand. The prompt appears only
 * when upgrades are manual, no other guide is running, the garden level and the floor level-up
 * stat are both zero, gold covers that floor's level-up cost, and the garden view is shown with no
 * overlays open. ExecuteGuide points at the floor, waits for the level-up widget to close and
 * compares the floor level before and after to set state. OnDone records completion and logs
 * analytics only when the level rose. A tap that leaves the level unchanged keeps the guide out of
 * the completed list, so it can trigger again.
 */
using System.Collections;
using UnityEngine;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Analytics;
using Miraren.Util.Config;
using Miraren.View;

namespace Miraren.AdorableGarden.AI
{
    public class GuideAIGardenManualFloorLvlTutorialSubController : TutorialGuideAISubController
    {
        public const string TUTORIAL_ID = "GardenManualFloorLvl";
        
        /// <summary>
        /// Outcome read by OnDone: -1 not yet run, 0 no level-up, 1 floor levelled.
        /// </summary>
        int state = -1;

        public override string GetGuideId()
        {
            return TUTORIAL_ID;
        }

        public override bool IsTriggerWhenEnabled(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            // Needed to find the first crop floor, whose level-up cost is checked below.
            GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(gardenContext.Game.gardenTemplateId);

            // The conditions short-circuit left to right, so the cost lookup runs only after the
            // cheaper flag and stat checks pass.
            return string.IsNullOrEmpty(gardenContext.Game.guideManager.curGuideId) &&
                ConfigUtilExt.IsUpgradeManual() &&
                !gardenContext.Game.guideManager.completedGuideIds.Contains(GetGuideId()) &&
                gardenContext.Game.gardenLvl == 0 &&
                gardenContext.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.FloorLevelUp) == 0 &&
                gardenContext.Game.IsHaveEnough(LootChest.ChestGold(gardenContext.Game.GetFloorLvlUpCost(gardenTemplate.cropFloorDefs[0].defId))) &&
                gardenContext.View.IsViewDisplayed &&
                MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlayCount() == 0;
        }

        public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(gardenContext.Game.gardenTemplateId);
            GardenView view = gardenContext.View.GetSubView<GardenSubView>().GardenView;
            FloorView floorView = view.GetFloorView(gardenTemplate.cropFloorDefs[0].defId);
            TutorialView tutorialView = MetaManager.instance.view.GetSubView<TutorialSubView>().TutorialView;
            // Reset on every run, so a result left from an earlier run cannot leak into OnDone.
            state = -1;
            Floor floor = gardenContext.Game.floorManager.GetFloor(gardenTemplate.cropFloorDefs[0].defId);
            // Level captured before the prompt, so a change can be detected afterwards.
            int floorLvl = floor.lvl;
            // The state set by doneCallback is provisional and is overwritten by the level
            // comparison below.
            yield return tutorialView.ShowTappingHand(
                gardenContext.game,
                gardenContext.View,
                () => floorView.selectableObj,
                new TutorialViewExt.Placement(new Vector2(30f, 70f), -120f),
                isInterrupt: () => gardenContext.View.IsViewDisplayed == false || ViewUIUtil.IsHaveOverlayOpen(),
                doneCallback: (bool success) => state = success ? 1 : 0
            );
            // Polls while the level-up widget is open. If the tap never opened it, the widget is
            // null and the loop ends at once.
            while (gardenContext.View.GetSubView<GardenSubView>().FloorLevelUpWidget != null)
            {
                yield return null;
            }
            // For example, a level of 0 before and 1 after sets state to 1. An unchanged level of
            // 0 sets state to 0.
            if (floor.lvl == floorLvl)
            {
                state = 0;
            }
            else
            {
                state = 1;
            }
        }

        public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            if (state > 0)
            {
                coreContext.Game.guideManager.SetGuideCompleted(GetGuideId());
                SkyAnalyticsSubManager.LogTutorialCompleted(GetGuideId());
            }
        }
    }
}
