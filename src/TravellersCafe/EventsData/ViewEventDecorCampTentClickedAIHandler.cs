/*
 * Handles a tap on a camp tent decor by marking the tent's unit as clicked. The unit is found
 * through the slot's childUnitId. isClicked is set only when the unit is in the wait-to-pay or
 * wait-at-tent state. A missing unit, or any other state, leaves everything unchanged.
 */
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.EventsData
{
    public class ViewEventDecorCampTentClickedAIHandler : ViewEventDecorClickedAIHandler
    {
        public SkyAssetPrefab foodRequestViewPrefab = new SkyAssetPrefab(AssetLoadType.Addressables, "camp/foodrequest/prefabs", "FoodRequestSelectView");

        protected override void ExecuteInternal(AI.GameLogicContext context, EventData eventData)
        {
            var game = context.game;

            ViewEventDecorClickedData data = eventData as ViewEventDecorClickedData;

            var decorRoomData = game.GetRoomByDecorSlot(data.decorSlot.templateId);

            long tentUnitId = game.decorSlotsManager.GetDecorSlotById(data.decorSlot.templateId).childUnitId;
            Unit unit = game.GetUnitByInstanceId(tentUnitId);

            if (unit == null)
            {
                return;
            }

            if (unit.unitState is UnitStateCampWaitToPay)
            {
	            (unit.unitState as UnitStateCampWaitToPay).isClicked = true;
            }

            if (unit.unitState is UnitStateCampWaitAtTent)
            {
				(unit.unitState as UnitStateCampWaitAtTent).isClicked = true;
			}
        }
    }
}
