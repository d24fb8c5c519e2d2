using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData
{
/// <summary>
///  You can have multiple EventHandlers and each one can pick and perform a certain action based on input data.   Sometimes the view needs to interpret and handle different change with action.
/// </summary>
public class ModelEventFestBearStateChangedAIHandler : ModelEventGardenAIHandler
{
    protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
    {
        ModelEventFestBearStateChangedData eventData = (ModelEventFestBearStateChangedData)myEventData;
        // The controller is passed as found, so SetBearReadyToDropState receives null when no
        // festival is current.
        FestivalController.SetBearReadyToDropState(FestivalController.GetCurFestivalController(context.game), context, eventData.isReadyToClaim);
    }
}
}
