/*
 * Tells the sky store sub-controller that a popup offer was shown, passing the event's offer id
 * and false as the second argument.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.EventsData
{
    public class ModelEventOfferShownGardenAIHandler : ModelEventGardenAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            ModelEventOfferShownData eventData = myEventData as ModelEventOfferShownData;
            var aiController = context.Ai.GetAISubController<SkyStoreGardenAISubController>();
            aiController.OnPopupOfferShown(eventData.offerId, false);
        }
    }
}
