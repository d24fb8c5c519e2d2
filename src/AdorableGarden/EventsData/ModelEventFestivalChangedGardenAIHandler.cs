using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.EventsData
{
/// <summary>
///  You can have multiple EventHandlers and each one can pick and perform a certain action based on input data.   Sometimes the view needs to interpret and handle different change with action.
/// </summary>
public class ModelEventFestivalChangedGardenAIHandler : ModelEventGardenAIHandler
{

    protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
    {
        var eventData = (ModelEventFestivalChangedData)myEventData;
        // The same id means there is nothing to end or start.
        if (eventData.oldId == eventData.newId)
        {
            return;
        }
        // The old festival ends before the new one starts. An id with no def is skipped, so
        // switching from or to none runs only one side.
        FestivalDef oldFestivalDef = FestivalDef.GetById(eventData.oldId);
        if (oldFestivalDef != null)
        {
            FestivalController.GetFestivalController(oldFestivalDef.eventType).ViewOnFestivalEnd(context, eventData.oldId);
        }

        FestivalDef festivalDef = FestivalDef.GetById(eventData.newId);
        if (festivalDef != null)
        {
            FestivalController.GetFestivalController(festivalDef.eventType).ViewOnFestivalStart(context, eventData.newId);
        }
    }
}
}
