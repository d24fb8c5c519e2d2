/*
 * Passes a house change to the house sub-view first, then, when a request house was cleared and no
 * house options exist yet, asks the AI to get or generate house requests.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.EventsData
{
    public class ModelEventHouseChangedAIHandler : ModelEventHouseAIHandler
    {
        protected override void ExecuteInternal(HouseLogicContext context, EventData myEventData)
        {
            var eventData = myEventData as ModelEventHouseChangedData;
            context.View.GetSubView<HouseSubView>().OnModelEventHouseChanged(eventData);
            if (eventData.houseType == HouseType.Request && eventData.newHouseId == null)
            {
                if (context.Game.houseManager.houseOptions == null)
                {
                    context.Ai.GetOrGenHouseRequests();
                }
            }
        }
    }
}
