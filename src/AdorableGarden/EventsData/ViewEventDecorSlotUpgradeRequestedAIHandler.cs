/*
 * Handles a decor-slot upgrade by first calling PurchaseDecorCheck with the primary choice. A
 * non-empty result is shown as plain system text and ends the request; otherwise
 * PurchaseDecorUnlock runs with the same choice.
 */
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData
{
    public class ViewEventDecorSlotUpgradeRequestedAIHandler : YardViewEventAIHandler
    {
        protected override void ExecuteInternal(YardLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventDecorSlotUpgradeRequestedData)myEventData;
            var decorSlotAi = context.Ai.GetAISubController<DecorSlotAISubController>();
            var check = decorSlotAi.PurchaseDecorCheck(eventData.primaryChoice);
            if (!string.IsNullOrEmpty(check))
            {
                MetaManager.instance.view.GetSubView<Miraren.View.SystemTextSubView>().ShowSystemText(check);
                return;
            }
            decorSlotAi.PurchaseDecorUnlock(eventData.primaryChoice);
        }
    }
}
