/*
 * Opens the barn item management overlay when the sanctuary barn decor is clicked, passing the
 * game model and view. The event data is not read.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;

namespace Miraren.TravellersCafe.EventsData
{
    public class ViewEventDecorSanctuaryBarnClickedAIHandler : ViewEventDecorClickedAIHandler
    {
        protected override void ExecuteInternal(GameLogicContext context, EventData eventData)
        {
            BarnItemManageOverlayController.OpenOverlay(context.game, context.view);
        }
    }
}
