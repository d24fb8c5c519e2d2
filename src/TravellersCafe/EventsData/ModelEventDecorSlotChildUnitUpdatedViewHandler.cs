/*
 * Tells a decor slot's view components that the slot's child unit changed. The handler finds the
 * room holding the slot, that room's view and the decor view, then passes the child unit and its
 * state to each component's controller.
 */
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;
using System.Collections;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventDecorSlotChildUnitUpdatedViewHandler : ModelEventViewHandler
    {
        protected override IEnumerator PlayInternal(CoreGameView coreGameView, Core.CoreGame coreGame, EventData eventData)
        {
            ModelEventDecorSlotChildUpdatedData data = eventData as ModelEventDecorSlotChildUpdatedData;

            // A slot-less event has nothing to locate, so the coroutine ends without touching any
            // view.
            if (data.decorSlot == null)
            {
                yield break;
            }

            Room room = coreGame.GetRoomByDecorSlot(data.decorSlot.templateId);
            RoomView roomView = coreGameView?.GetRoomViewByRoomId(room.templateId);

            // Null propagation means a missing game view or room view also ends up as a null decor
            // view and stops below.
            DecorView decorView = roomView?.GetDecorView(data.decorSlot.templateId);

            if (decorView == null)
            {
                yield break;
            }

            foreach (var viewComp in decorView.comps)
            {
                var viewCompController = DecorViewCompController.GetDecorViewCompController(viewComp);
                // Components without a controller are skipped; the child unit and its state may
                // both be null, for example when the child was removed.
                viewCompController?.HandleUnitChildUpdated(coreGameView, coreGame, decorView, viewComp, data.childUnit, data.childUnit?.unitState);
            }
        }
    }
}
