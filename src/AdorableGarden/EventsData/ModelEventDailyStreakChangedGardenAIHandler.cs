using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.EventsData
{
/// <summary>
///  You can have multiple EventHandlers and each one can pick and perform a certain action based on input data.   Sometimes the view needs to interpret and handle different change with action.
/// </summary>
public class ModelEventDailyStreakChangedGardenAIHandler : ModelEventGardenAIHandler
{
    protected override void ExecuteInternal(GardenLogicContext context, EventData eventData)
    {
        // Any streak change refreshes buffs. The event data is not read.
        context.RefreshBuff();
    }
}
}
