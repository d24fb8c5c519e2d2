/*
 * Records a click on a sanctuary pot by setting the clicked flag on its current state, which may
 * be can-grow, growing or can-harvest. The three states are separate types, so each needs its own
 * type test and cast. A pot in any other state ignores the click.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.EventsData
{
    public class ViewEventDecorSanctuaryPotClickedAIHandler : ViewEventDecorClickedAIHandler
    {
        protected override void ExecuteInternal(GameLogicContext context, EventData eventData)
        {
            var data = eventData as ViewEventDecorClickedData;
            if(data.decorSlot.decorSlotState is DecorSlotStateCanGrow)
            {
                (data.decorSlot.decorSlotState as DecorSlotStateCanGrow).isClicked = true;
            }
            else if(data.decorSlot.decorSlotState is DecorSlotStateGrowing)
            {
                (data.decorSlot.decorSlotState as DecorSlotStateGrowing).isClicked = true;
            }
            else if(data.decorSlot.decorSlotState is DecorSlotStateCanHarvest)
            {
                (data.decorSlot.decorSlotState as DecorSlotStateCanHarvest).isClicked = true;
            }
        }
    }
}
