/*
 * Sets the resource view's spec type to the merge currency of the controller for the current
 * event's type. The spec type is left unchanged when no definition matches the manager's event id.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
    public static class ResourceViewMergeExt
    {
        public static void OnInitialize(BaseGame game, BaseGameView gameView, ResourceViewMerge resourceView)
        {
            var eventDef = MergeEventDef.GetById(game.mergeEventManager.eventId);
            if (eventDef == null)
                return;

            SpecType specType = MergeEventController.GetMergeEventController(eventDef.eventType).GetMergeCurrency();
            resourceView.specType = specType;
        }
    }
}
