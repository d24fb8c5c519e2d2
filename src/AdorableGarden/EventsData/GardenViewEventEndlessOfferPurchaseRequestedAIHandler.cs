/*
 * Forwards an endless-offer purchase for the requested offer index to its sub-controller. If that
 * controller is not registered, the request is dropped with a warning that names the index, and
 * nothing is shown to the player.
 */
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData
{
    public class GardenViewEventEndlessOfferPurchaseRequestedAIHandler : GardenViewEventAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventEndlessOfferPurchaseRequestedData)myEventData;
            var controller = context.Ai.GetAISubController<EndlessOfferGardenAISubController>();
            if (controller == null)
            {
                SkyDebug.LogWarning($"[GardenViewEventEndlessOfferPurchaseRequestedAIHandler.ExecuteInternal] endless offer is unhooked; ignoring purchase request for index {eventData.offerIndex}");
                return;
            }

            controller.Purchase(eventData.offerIndex);
        }
    }
}
