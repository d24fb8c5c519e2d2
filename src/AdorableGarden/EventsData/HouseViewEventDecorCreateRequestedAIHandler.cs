namespace Miraren.AdorableGarden.EventsData
{
    using Miraren.AdorableGarden.AI;
    using UnityEngine;

    /// <summary>
    /// Places a house decor from the inventory through the AI controller. The template id, house
    /// type, position and scale are passed from the event unchanged.
    /// </summary>
    public class HouseViewEventDecorCreateRequestedAIHandler : HouseViewEventAIHandler
    {
        protected override void ExecuteInternal(HouseLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventHouseDecorInstanceCreateRequestedData)myEventData;

            SkyDebug.Log("[HouseViewEventDecorCreateRequestedAIHandler].ExecuteInternal");
            context.Ai.PlaceHouseDecorFromInventory(eventData.templateId, eventData.houseType, eventData.pos, eventData.scale);
        }
    }
}
