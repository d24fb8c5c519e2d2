/*
 * Asks the player to rate the game once, using one of two progress rules chosen by a retention
 * config flag. ExecuteGuide builds the rate-us overlay from a prefab and gives it two callbacks
 * that open a support page and a store page. It then waits for the overlay to close. OnDone marks
 * the guide completed, which makes the first check in IsTriggerWhenEnabled fail from then on.
 */
using System.Collections;
using UnityEngine;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.View;
using Miraren.AdorableGarden.Template;
using Miraren.Util.Config;
using Miraren.UI;

namespace Miraren.AdorableGarden.AI
{
    public class GuideRateUsSubController : GuideAIPopupSubController
    {
        public override string GetGuideId()
        {
            return "GuideRateUs";
        }

        public override bool IsTriggerWhenEnabled(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            GardenTemplate tplGarden = GardenTemplate.GetGardenTemplateById(coreContext.Game.gardenTemplateId);

            int avatarStage = coreContext.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.PLAYERSTATS_AVATAR_TURN);
            int avatarProg = coreContext.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.PLAYERSTATS_AVATAR_PROGRESS);
            int questIndex = coreContext.Game.GetQuestIndex();


            bool isActiveCondition = false;

            // With the flag on, progress is compared in order of stage, then progress, then quest
            // index against (0, 0, 17). Stage 1 passes, stage 0 with progress 1 passes, and stage
            // 0 with progress 0 needs quest index 17 or more.
            if (ConfigUtilExt.IsRetention1_BigLvls())
            {
                int avatarStageGoal = 0;
                int avatarProgGoal = 0;
                int questIndexGoal = 17;

                isActiveCondition = (avatarStage > avatarStageGoal ||
                    (avatarStage == avatarStageGoal && avatarProg > avatarProgGoal) ||
                    (avatarStage == avatarStageGoal && avatarProg == avatarProgGoal && questIndex >= questIndexGoal));
            }
            else
            {
                // 첫 게임(첫 가든 겜) 2번째 가든 미션 100% 수행 시
                isActiveCondition = (coreContext.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.PLAYERSTATS_AVATAR_TURN) == 0 &&
                    coreContext.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.PLAYERSTATS_AVATAR_PROGRESS) == 2 &&
                    coreContext.Game.floorManager.GetFloor(tplGarden.GetFloorDefByIndex(1).defId).lvl >= 25);
            }

            // Completion is checked first, so once OnDone has run the remaining conditions are
            // skipped by short-circuit evaluation.
            return (coreContext.Game.guideManager.completedGuideIds.Contains(GetGuideId()) == false &&
                    isActiveCondition &&
                    coreContext.View.IsViewDisplayed &&
                    MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlayCount() == 0);
        }

        public override IEnumerator ExecuteGuide(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {

            // The prefab is loaded by size from the rate-us folder, and RateUsViewExt supplies its
            // name.
            var assetPrefab = new SkyAssetPrefab(Miraren.AssetLoadType.ASSET_PREFAB_BYSIZE, new string[]{"meta/rateus/prefabs", RateUsViewExt.GetPrefabName()});
            var overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            var rateUsView = overlaySubView.Create<RateUsView>(assetPrefab);
            // The first callback opens a support URL. The second opens the store listing: an
            // iTunes store link on the iPhone player and a market link on any other platform.
            rateUsView.Initialize(coreContext.Game, coreContext.View, () =>
            {
                Application.OpenURL("https://help.example/submit");
            }, () =>
            {
                Application.OpenURL((Application.platform == RuntimePlatform.IPhonePlayer) ? "itms-apps://itunes.apple.com/app/idYOUR_APP_STORE_ID" : "market://details?id=com.example.garden");
            });
            // The view is created and opened through the same overlay sub-view. The loop below
            // polls each frame until it closes, and a null view ends the wait at once.
            overlaySubView.Open(rateUsView);
            while (rateUsView?.IsOpen == true)
            {
                yield return null;
            }
        }

        public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            coreContext.Game.guideManager.SetGuideCompleted(GetGuideId());
        }
    }
}
