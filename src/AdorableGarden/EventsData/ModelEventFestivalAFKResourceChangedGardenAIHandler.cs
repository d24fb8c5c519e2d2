using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Numeric;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
/// <summary>
///  You can have multiple EventHandlers and each one can pick and perform a certain action based on input data.   Sometimes the view needs to interpret and handle different change with action.
/// </summary>
public class ModelEventFestivalAFKResourceChangedGardenAIHandler : ModelEventGardenAIHandler
{
    protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
    {
        var changeData = (ModelFestivalAFKResourceChangedData)myEventData;
        var curController = FestivalController.GetCurFestivalController(context.game);
        if (curController == null)
        {
            return;
        }
        // Only changes to the current festival's currency matter.
        if (curController.GetFestivalCurrency() != changeData.specType)
        {
            return;
        }

        // Bear state updates on every change of that currency, up or down.
        curController.SetBearUnitState(context);

        //  Popup FX.
        if (changeData.newValue < changeData.oldValue)
        {
            IdleNum diff = changeData.oldValue - changeData.newValue;
            LootChest chest = new LootChest(changeData.specType, diff);
            var unitId = context.Game.GetUnitIdByTemplateId("MamaBear001GuestUnitTemplate");
            var unitView = context.View.GetSubView<UnitsSubView>().GetUnitView(unitId);
            // Skipped when no view exists for the bear unit.
            if (unitView != null)
            {
                var view = MetaManager.instance.view.GetSubView<LootGainSubView>();
                // Converts the bear's world position to a screen position for the pop-up.
                var viewportPos = context.View.GetSubView<CameraSubView>().targetCamera.WorldToScreenPoint(unitView.GetPositionInWorldSpace());
                view.FlyUpLoot(context.Game, context.View, chest, viewportPos);
            }
        }
    }
}
}
