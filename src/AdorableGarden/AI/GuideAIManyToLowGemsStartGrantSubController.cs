/*
 * Grants a one-off 100-gem chest while a config flag is on, tagged with an analytics source and
 * the guide id. IsTrigger stays true until OnDone records the guide id as completed.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.Analytics;
using Miraren.Util.Config;
using System.Collections;


namespace Miraren.AdorableGarden.AI
{
    public class GuideAIManyToLowGemsStartGrantSubController : GuideAISubController
    {
        private const string GUIDE_ID = "August2026ManyToLowGems_StartGrant";

        /// <summary>
        /// LootChest.ChestGems wraps this amount in a gem chest.
        /// </summary>
        private const int START_GEMS = 100;

        public override string GetGuideId()
        {
            return GUIDE_ID;
        }

        public override bool IsTrigger(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            if (!ConfigUtilExt.IsAugust2026_ManyToLowGems())
            {
                return false;
            }

            // Fires on every check until SetGuideCompleted in OnDone adds this id to the completed
            // list.
            return !gardenContext.Game.guideManager.completedGuideIds.Contains(GetGuideId());
        }

        public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            gardenContext.Game.GrantLoot(LootChest.ChestGems(START_GEMS), AnalyticsSource.AnalyticsSource_KPI_2046_MTL_ST, GetGuideId());

            // Finishes in one step. Nothing here waits on a view.
            yield break;
        }

        public override void OnDone(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            gardenContext.Game.guideManager.SetGuideCompleted(GetGuideId());
        }

    }
}
