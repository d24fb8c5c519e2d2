/*
 * Levels up hearts when the yard game reports it is ready, then shows the result. After a short
 * delay, and once all overlays have closed, it records the heart level and heart amount. It then
 * asks the heart-level AI sub-controller to consume the cost and level up, and reads both values
 * again. The level-up overlay opens only when the level actually rose, and the coroutine waits
 * until it closes.
 */
using System.Collections;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.Util.Config;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class GuideAIHeartsLvlUpSubController : GuideAISubController
    {
        public override string GetGuideId()
        {
            return "HeartsLvlUp";
        }

        public override bool IsTrigger(GardenLogicContext coreContext, YardLogicContext yardContext,
            HouseLogicContext houseContext)
        {
            return yardContext.Game.IsReadyToHeartLvlUp();
        }

        public override IEnumerator ExecuteGuide(GardenLogicContext coreContext, YardLogicContext yardContext,
            HouseLogicContext houseContext)
        {
            // The trigger test ran before this coroutine started, so readiness is checked again
            // here.
            if (!yardContext.Game.IsReadyToHeartLvlUp())
            {
                yield break;
            }

            yield return new WaitForSeconds(0.33f);

            var overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            yield return overlaySubView.WaitForAllOverlayClosed();

            var curLvl = yardContext.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.HeartLvl);
            // The heart amount is cast through double and truncated to an int, both before and
            // after the level-up; for example, 12.7 hearts becomes 12.
            var heartsNeeded = (int)(double)yardContext.Game.metaResourceManager.Get(SpecType.Heart);
            coreContext.Ai.GetAISubController<HeartLvlAISubController>().ConsumeCostAndLvlUp();
            var nextLvl = yardContext.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.HeartLvl);
            var heartsNeededForCurLvl = (int)(double)yardContext.Game.metaResourceManager.Get(SpecType.Heart);
            
            // If ConsumeCostAndLvlUp did not raise the level, no view opens and the guide ends
            // without showing anything.
            if (nextLvl > curLvl)
            {
                var heartLvlSk = new SkyAssetPrefab(AssetLoadType.RuntimeResources, "meta/heartlvl/prefabs", "HeartLvlView");
                var heartLvlView = overlaySubView.Create<HeartLvlView>(heartLvlSk);
                heartLvlView.Initialize(coreContext.Game, coreContext.View,
                    curLvl, heartsNeeded, nextLvl, heartsNeededForCurLvl);
                overlaySubView.Open(heartLvlView);
                while (heartLvlView?.IsOpen ?? false)
                {
                    yield return null;
                }
            }
        }

        public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext,
            HouseLogicContext houseContext)
        {
        }
    }
}
