/*
 * Applies a decor choice for a yard slot through the decor-slot sub-controller, passing the slot
 * id, the secondary choice and the cost index. Its callback either shows an error or flies each
 * reward up from the slot's position on screen.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.EventsData
{
    public class ViewEventDecorSlotChoiceSelectedAIHandler : YardViewEventAIHandler
    {
        protected override void ExecuteInternal(YardLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventDecorSlotChoiceSelectedData)myEventData;
            context.Ai.GetAISubController<DecorSlotAISubController>().ChooseDecor(eventData.decorSlotId, eventData.secondaryChoice, eventData.costIndex, (string err, Loot.LootChest[] rewards) =>
            {
                if (!string.IsNullOrEmpty(err))
                {
                    MetaManager.instance.view.GetSubView<Miraren.View.SystemTextSubView>().ShowSystemTextCritical(err);
                    return;
                }
                // The slot's world position is converted to screen coordinates with the camera
                // sub-view's camera, so each reward animation starts where the slot appears on
                // screen. When rewards is null, no animation runs.
                if (rewards != null)
                {
                    var slotView = context.View.GetSubView<YardSubView>().YardView.GetDecorSlotView(eventData.decorSlotId);
                    var slotPos = context.View.GetSubView<CameraSubView>().targetCamera.WorldToScreenPoint(slotView.transform.position);
                    var lootGainSubView = MetaManager.instance.view.GetSubView<LootGainSubView>();
                    foreach (var reward in rewards)
                    {
                        lootGainSubView.FlyUpLoot(context.Game, context.View, reward, slotPos);
                    }
                }
            });
        }
    }
}
