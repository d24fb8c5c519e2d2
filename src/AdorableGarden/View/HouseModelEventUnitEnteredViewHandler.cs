/*
 * Shows a unit entering a house. It resolves the house view, the house model and the house's unit
 * record, then has HouseViewUtil create the unit view or reuse an existing one. Any missing link
 * ends the routine without a view change.
 */
using System.Collections;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.Util;

namespace Miraren.AdorableGarden.View
{
    public class HouseModelEventUnitEnteredViewHandler : HouseModelEventViewHandler
    {
        protected override IEnumerator PlayInternal(HouseGame game, HouseGameView view, EventData eventData)
        {
            var modelEventUnitEnteredData = (HouseModelEventUnitEnteredData) eventData;
            if (modelEventUnitEnteredData.unit == null)
            {
                yield break;
            }

            var houseSubView = view.GetSubView<HouseSubView>();
            var houseView = houseSubView.GetHouseView(modelEventUnitEnteredData.houseType);
            if (houseView == null)
            {
                yield break;
            }

            var house = game.houseManager.GetHouse(modelEventUnitEnteredData.houseType);
            if (house == null)
            {
                yield break;
            }

            // The record is looked up by the unit's templateId, not its instanceId.
            var houseUnit = house.GetHouseUnitByTemplateId(modelEventUnitEnteredData.unit.templateId);
            if (houseUnit == null)
            {
                yield break;
            }

            HouseViewUtil.CreateOrGetUnitViewInHouse(game, view, houseView, modelEventUnitEnteredData.unit, houseUnit,
                modelEventUnitEnteredData.placementSettings);
        }
    }
}
