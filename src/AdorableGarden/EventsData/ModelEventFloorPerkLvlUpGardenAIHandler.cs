/*
 * When a floor perk levels up, re-runs gardener spawning for that floor, but only for the perk
 * that raises the maximum gardener count; other perk types are ignored.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.EventsData
{
    public class ModelEventFloorPerkLvlUpGardenAIHandler : ModelEventGardenAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            ModelEventFloorPerkLvlUpData floorPerkLvlUp = myEventData as ModelEventFloorPerkLvlUpData;
            if (floorPerkLvlUp.perkSpecType == SpecType.StaffBonusIncreaseMaxGardeners)
            {
                string floorId = floorPerkLvlUp.floorId;
                var floorController = context.Ai.GetAISubController<FloorAISubController>();
                floorController.SpawnGardeners(context, floorId);
            }
        }
    }
}
