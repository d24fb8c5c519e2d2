/*
 * When the equipped pet changes, forwards the avatar index and new pet id to the garden context,
 * but only for ids whose unit template is a PetUnitTemplate.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.EventsData
{
    public class ModelEventEquippedPetChangedGardenAIHandler : ModelEventGardenAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            var eventData = myEventData as ModelEventEquippedPetChangedData;

            var unit = UnitTemplate.GetUnitById(eventData.newPetId);
            // A null template also fails this pattern and returns.
            if (unit is not PetUnitTemplate) return;

            var petController = context.Ai.GetAISubController<PetGardenAISubController>();
            context.OnEquippedPetChanged(eventData.avatarIndex, eventData.newPetId);
        }
    }
}
