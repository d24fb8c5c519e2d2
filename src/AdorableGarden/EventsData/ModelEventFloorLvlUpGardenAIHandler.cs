/*
 * When a floor reaches level 0, which this code treats as the floor being unlocked, tells the
 * controller for the current pet event's type about that floor.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.EventsData
{
    public class ModelEventFloorLvlUpGardenAIHandler : ModelEventGardenAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            var eventData = myEventData as ModelEventFloorLvlUpData;
            if (eventData.newLvl != 0) return;

            var petEventDef = PetEventDef.GetById(context.Game.petEventManager.eventId);
            // No pet event def for the stored id, or one that is not active, means nothing is
            // notified.
            if (petEventDef == null || !petEventDef.IsActive()) return;

            PetEventController petEventController = PetEventController.GetPetEventController(petEventDef.type);
            petEventController.OnFloorUnlocked(context, eventData.floorId);
        }
    }
}
