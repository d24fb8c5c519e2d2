/*
 * Feeds the gacha reward scroller. On initialize, it asks the live event controller matching the
 * season's event type for every possible loot and stores that list on the scroller. The cell count
 * and each cell's setup then read that stored list by index.
 */
namespace Miraren.TravellersCafe.View.LiveEvent.Gacha
{
    using Miraren.TravellersCafe.AI;
    using Miraren.TravellersCafe.Core;
    using Miraren.TravellersCafe.Template;
    using Miraren.TravellersCafe.View;
    using UnityEngine;

    public static class GachaRewardsScrollerController
    {
        public static void OnInitialize(CoreGame game, CoreGameView gameView, GachaRewardsScroller scroller, LiveEventSeasonData seasonData)
        {
            var controller = SkyLiveEventController.GetControllerByEventType(seasonData.eventType) as SkyLiveEventGachaController;
            scroller.Chests = controller.GetAllPossibleLoots(game);
            // Chests is stored before the scroller setup starts, because GetTotalDataCount and
            // InitializeCellView read it.
            DelayScrollerUtil.OnInitialize(scroller, false, true);
        }

        public static int GetTotalDataCount(CoreGame game, CoreGameView gameView, GachaRewardsScroller scroller)
        {
            // A null list counts as zero cells.
            return scroller.Chests?.Count ?? 0;
        }

        public static void InitializeCellView(CoreGame game, CoreGameView gameView, GachaRewardsScroller scroller, DelayLineCellView lineView, GameObject cellViewObj, int dataCellIndex)
        {
            var cellView = cellViewObj.GetComponent<GachaRewardCellView>();
            cellView.Initialize(game, gameView, dataCellIndex, scroller.Chests[dataCellIndex]);
        }

        public static int GetInitialScrollToDataIndex(CoreGame game, CoreGameView gameView, GachaRewardsScroller scroller)
        {
            return -1;
        }
    }
}
