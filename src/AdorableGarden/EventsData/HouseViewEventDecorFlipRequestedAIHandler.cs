namespace Miraren.AdorableGarden.EventsData
{
    using Model;
    using Miraren.AdorableGarden.AI;
    using UnityEngine;

    /// <summary>
    /// Flips an already placed house decor instance, selected by its instance id, by calling
    /// FlipHouseDecorInstance directly on the game model rather than through an AI sub-controller.
    /// </summary>
    public class HouseViewEventDecorFlipRequestedAIHandler : HouseViewEventAIHandler
    {
        protected override void ExecuteInternal(HouseLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventHouseDecorFlipRequestedData)myEventData;

            SkyDebug.Log("[HouseViewEventHouseItemFlipRequestedAIHandler].ExecuteInternal");
            var house = context.Game;
            house.FlipHouseDecorInstance(eventData.decorInstanceId);
        }
    }
}
