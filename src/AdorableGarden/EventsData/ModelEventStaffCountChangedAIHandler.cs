using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.EventsData
{
/// <summary>
///  You can have multiple EventHandlers and each one can pick and perform a certain action based on input data.   Sometimes the view needs to interpret and handle different change with action.
/// </summary>
public class ModelEventStaffCountChangedAIHandler : ModelEventGardenAIHandler
{
    /// <summary>
    /// `as` gives null for other data types, which fails at data.floorId. Gardeners are spawned for
    /// the event's floor.
    /// </summary>
    protected override void ExecuteInternal(GardenLogicContext context, EventData eventData)
    {
        var data = eventData as ModelEventStaffCountChangedData;
        var floorId = data.floorId;
        FloorAISubControllerExt.SpawnGardeners(context.Ai.GetAISubController<FloorAISubController>(), context, floorId);
    }
}
}
