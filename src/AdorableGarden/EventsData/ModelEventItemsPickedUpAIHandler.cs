using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData
{
/// <summary>
///  You can have multiple EventHandlers and each one can pick and perform a certain action based on input data.   Sometimes the view needs to interpret and handle different change with action.
/// </summary>
public class ModelEventItemsPickedUpAIHandler : ModelEventAIHandler
{
    /// <summary>
    /// Does nothing. It is registered so that item pickup events resolve to a handler instead of
    /// throwing.
    /// </summary>
    protected override void ExecuteInternal(GameLogicContext context, EventData eventData)
    {
    }
}
}
