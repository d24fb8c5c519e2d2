/*
 * Forwards a decor-series purchase for the requested step index to its sub-controller. If that
 * controller is not registered, the request is dropped with a warning that names the step, and
 * nothing is shown to the player.
 */
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData
{
    public class GardenViewEventDecorSeriesPurchaseRequestedAIHandler : GardenViewEventAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventDecorSeriesPurchaseRequestedData)myEventData;
            var controller = context.Ai.GetAISubController<DecorSeriesOfferGardenAISubController>();
            if (controller == null)
            {
                SkyDebug.LogWarning($"[GardenViewEventDecorSeriesPurchaseRequestedAIHandler.ExecuteInternal] decor series is not registered; ignoring purchase request for step {eventData.stepIndex}");
                return;
            }

            controller.Purchase(eventData.stepIndex);
        }
    }
}
