/*
 * Records a click on a hatchery slot by setting the clicked flag on its egg state. A slot in any
 * other state ignores the click.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.EventsData
{
    public class ViewEventDecorSanctuaryHatcheryClickedAIHandler : ViewEventDecorClickedAIHandler
    {
        protected override void ExecuteInternal(GameLogicContext context, EventData eventData)
        {
            var data = eventData as ViewEventDecorClickedData;
            if(data.decorSlot.decorSlotState is DecorSlotStateEgg)
            {
                (data.decorSlot.decorSlotState as DecorSlotStateEgg).isClicked = true;
            }
        }
    }
}
