/*
 * Removes a unit's view from a house when the unit leaves it, and identifies the house-side entry
 * by the event's houseUnitInstanceId. The routine stops early if the unit, the house view or the
 * house model is missing.
 */
using System.Collections;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.Util;

namespace Miraren.AdorableGarden.View
{
    public class HouseModelEventUnitExitedViewHandler : HouseModelEventViewHandler
    {
        protected override IEnumerator PlayInternal(HouseGame game, HouseGameView gameView, EventData eventData)
        {
            var modelEventUnitExitedData = (HouseModelEventUnitExitedData) eventData;
            if (modelEventUnitExitedData.unit == null)
            {
                yield break;
            }

            var houseView = gameView.GetSubView<HouseSubView>().GetHouseView(modelEventUnitExitedData.houseType);
            if (houseView == null)
            {
                yield break;
            }

            // The house model is only checked for existence here; the removal itself goes through
            // the house view.
            var house = game.houseManager.GetHouse(modelEventUnitExitedData.houseType);
            if (house == null)
            {
                yield break;
            }

            HouseViewUtil.RemoveUnitViewFromHouse(game, gameView, houseView, modelEventUnitExitedData.unit, modelEventUnitExitedData.houseUnitInstanceId);
        }
    }
}
