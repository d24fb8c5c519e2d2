using Miraren.AdorableGarden.AI;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.EventsData
{
/// <summary>
///  You can have multiple EventHandlers and each one can pick and perform a certain action based on input data.   Sometimes the view needs to interpret and handle different change with action.
/// </summary>
public class ModelEventFestBearDropCurrencyGardenAIHandler : ModelEventGardenAIHandler
{
    protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
    {
        // The cast only checks the type and throws InvalidCastException for other data.
        _ = (ModelEventFestBearDropCurrencyData)myEventData;
        FestivalController curController = FestivalController.GetCurFestivalController(context.game);
        // With no current festival, the click is dropped.
        if (curController == null)
        {
            return;
        }

        curController.OnClickBearDropCurrency(context.Game, context.View);
    }
}
}
