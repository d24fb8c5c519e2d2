namespace Miraren.AdorableGarden.EventsData
{
    using Miraren.AdorableGarden.AI;
    using Miraren.AdorableGarden.Model;
    using UnityEngine;

    /// <summary>
    /// Moves a placed house decor instance to the position given in the event by calling the game
    /// model directly. The event's instance id picks the decor.
    /// </summary>
    public class HouseViewEventDecorMoveRequestedAIHandler : HouseViewEventAIHandler
    {
        protected override void ExecuteInternal(HouseLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventHouseDecorInstanceMoveRequestedData)myEventData;

            SkyDebug.Log("[HouseViewEventDecorMoveRequestedAIHandler].ExecuteInternal");
            context.Game.MoveHouseDecorInstance(eventData.decorInstanceId, eventData.pos);
        }
    }
}
