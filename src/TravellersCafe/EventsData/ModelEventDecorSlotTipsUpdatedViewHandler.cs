/*
 * Updates the tips display on one of two special decor slots. After locating the slot's decor
 * view, the handler compares the slot id with the cafe truck and bakery windmill ids from the game
 * settings and hands the new tips to the matching component's controller.
 */
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;
using System.Collections;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventDecorSlotTipsUpdatedViewHandler : ModelEventViewHandler
    {
        protected override IEnumerator PlayInternal(CoreGameView coreGameView, Core.CoreGame coreGame, EventData eventData)
        {
            ModelEventDecorSlotTipsUpdatedData data = eventData as ModelEventDecorSlotTipsUpdatedData;

            if (data.decorSlot == null)
            {
                yield break;
            }

            Room room = coreGame.GetRoomByDecorSlot(data.decorSlot.templateId);
            RoomView roomView = coreGameView?.GetRoomViewByRoomId(room.templateId);

            DecorView decorView = roomView?.GetDecorView(data.decorSlot.templateId);

            if (decorView == null)
            {
                yield break;
            }

            // Settings supply the two slot ids that decide which tips component applies; any other
            // slot id falls through both branches and nothing is updated.
            var settings = Template.CoreGameSettings.GetSettings();

            if (data.decorSlot.templateId == settings.cafeTruckDecorSlotId)
            {
                // The cafe truck slot uses the cafe tips component; if the decor view lacks it the
                // event is dropped.
                var decorViewComp = decorView.GetDecorViewComp<DecorViewCompCafeTips>();
                if (decorViewComp == null)
                {
                    yield break;
                }
                (DecorViewCompController.GetDecorViewCompController(decorViewComp) as DecorViewCompCafeTipsController).HandleTipsUpdated(coreGameView, coreGame, decorView, decorViewComp, data.tips);
            }
            else if (data.decorSlot.templateId == settings.bakeryWindmillDecorSlotId)
            {
                // The windmill slot uses its own tips component and controller, with the same
                // early exit when the component is missing.
                var decorViewComp = decorView.GetDecorViewComp<DecorViewCompBakeryWindmillTips>();
                if (decorViewComp == null)
                {
                    yield break;
                }
                (DecorViewCompController.GetDecorViewCompController(decorViewComp) as DecorViewCompBakeryWindmillTipsController).HandleTipsUpdated(coreGameView, coreGame, decorView, decorViewComp, data.tips);
            }
        }
    }
}
