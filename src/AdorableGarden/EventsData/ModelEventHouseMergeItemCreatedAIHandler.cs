/*
 * When a merge item is created, hands the merge house sub-controller and the new item's template
 * id to the house context's shared created-or-queued callback.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.EventsData
{
    public class ModelEventHouseMergeItemCreatedAIHandler : ModelEventHouseAIHandler
    {
        protected override void ExecuteInternal(HouseLogicContext context, EventData myEventData)
        {
            var mergeEvent = myEventData as ModelEventMergeCreateItemData;
            var controller = context.Ai.GetAISubController<MergeHouseAISubController>();
            context.OnModelEventMergeItemCreatedOrQueued(controller, mergeEvent.item.templateId);
        }
    }
}
