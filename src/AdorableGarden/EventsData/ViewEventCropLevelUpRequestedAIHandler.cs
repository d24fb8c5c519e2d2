/*
 * Handles a crop level-up request from the view by having the crop sub-controller consume the cost
 * to level up the event's crop template.
 */
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData
{
    public class ViewEventCropLevelUpRequestedAIHandler : ViewEventAIHandler
    {
        protected override void ExecuteInternal(GameLogicContext context, EventData myEventData)
        {
            var eventData = myEventData as ViewEventCropLevelUpRequestedData;
            context.ai.GetAISubController<CropAISubController>().ConsumeCostToLvlUpCrop(eventData.cropTemplateId);
        }
    }
}
