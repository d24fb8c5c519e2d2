/*
 * Handles a tap on a sanctuary maker slot by setting isClicked on the slot's state while it is a
 * crafting state. In any other state the tap does nothing.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;
namespace Miraren.TravellersCafe.EventsData
{
    public class ViewEventDecorSanctuaryMakerClickedAIHandler : ViewEventDecorClickedAIHandler
    {
        protected override void ExecuteInternal(GameLogicContext context, EventData eventData)
        {
            var data = eventData as ViewEventDecorClickedData;
            var decorState = data.decorSlot.decorSlotState;

            if (decorState is DecorSlotStateCraft)
            {
                (decorState as DecorSlotStateCraft).isClicked = true;
            }
        }
    }
}
