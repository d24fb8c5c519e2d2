using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData
{
/// <summary>
///  You can have multiple EventHandlers and each one can pick and perform a certain action based on input data.   Sometimes the view needs to interpret and handle different change with action.
/// </summary>
public class ModelEventTableUnlockedAIHandler : ModelEventAIHandler
{
    /// <summary>
    /// A crate is created only when the table becomes InUse. Other statuses are ignored, and a
    /// wrong data type throws on the cast.
    /// </summary>
    protected override void ExecuteInternal(GameLogicContext context, EventData eventData)
    {
        ModelEventTableUnlockedData myEventData = (ModelEventTableUnlockedData)eventData;
        if (myEventData.newStatus == Model.DecorStatus.InUse)
        {
            context.CreateTableCrate(myEventData.tableIndex);
        }
    }
}
}
