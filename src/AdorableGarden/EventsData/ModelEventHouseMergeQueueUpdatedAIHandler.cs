/*
 * On any merge queue update, calls the created-or-queued callback once for every template id now
 * in the queue, so an id still queued across several updates is passed again each time.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.EventsData
{
    public class ModelEventHouseMergeQueueUpdatedAIHandler : ModelEventHouseAIHandler
    {
        protected override void ExecuteInternal(HouseLogicContext context, EventData myEventData)
        {
            var controller = context.Ai.GetAISubController<MergeHouseAISubController>();
            foreach (var templateId in context.Game.mergeEventManager.queuedItems)
            {
                context.OnModelEventMergeItemCreatedOrQueued(controller, templateId);
            }
        }
    }
}
