/*
 * Checks that the requested offer exists in the current sky store data before asking the sky store
 * sub-controller to purchase it by id.
 */
using Miraren;
using Miraren.AdorableGarden.Model;
using Miraren.View;

namespace Miraren.AdorableGarden.EventsData
{
    using Miraren.AdorableGarden.AI;
    using UnityEngine;

    public class GardenViewEventSkyStorePurchaseRequestedAIHandler : GardenViewEventAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventSkyStorePurchaseRequestedData)myEventData;
            // skyStoreData may be null; the null-conditional then yields a null offer, which is
            // handled the same way as an unknown offer id.
            var offer = context.Game.storeManager.skyStoreData?.GetOfferById(eventData.offerId);
            // A missing offer shows a critical error text and logs the id, and no purchase is
            // attempted.
            if (offer == null)
            {
                MetaManager.instance.view.GetSubView<SystemTextSubView>().ShowSystemTextCritical(I2.Loc.ScriptLocalization.Word.Error);
                SkyDebug.LogError("[GardenViewEventSkyStorePurchaseRequestedAIHandler].ExecuteInternal No offer found: " + eventData.offerId);
                return;
            }
            context.Ai.GetAISubController<SkyStoreGardenAISubController>().Purchase(eventData.offerId);
        }
    }
}
