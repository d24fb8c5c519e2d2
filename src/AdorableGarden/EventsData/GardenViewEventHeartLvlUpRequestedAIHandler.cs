using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// The heart panel asks to raise the heart level: the heart level sub-controller spends the hearts
    /// and grants the next level's perk.
    /// </summary>
    public class GardenViewEventHeartLvlUpRequestedAIHandler : GardenViewEventAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            LootChest[] perks = context.Ai.GetAISubController<HeartLvlAISubController>().ConsumeCostAndLvlUp();
            SkyDebug.Log($"[GardenViewEventHeartLvlUpRequestedAIHandler].ExecuteInternal perks: {perks?.Length ?? 0}");
        }
    }
}
