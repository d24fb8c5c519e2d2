/*
 * Unlocks a crop by having the crop sub-controller consume the cost for the template id in the
 * event; this handler receives the game logic context, not the garden one.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Template;
namespace Miraren.AdorableGarden.EventsData
{
    public class ViewEventCropUnlockRequestedAIHandler : ViewEventAIHandler
    {
        protected override void ExecuteInternal(GameLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventCropUnlockRequestedData)myEventData;
            context.ai.GetAISubController<CropAISubController>().ConsumeCostAndUnlockCrop(eventData.cropTemplateId);
        }
    }
}
