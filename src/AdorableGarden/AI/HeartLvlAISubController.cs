using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Heart level-ups paid in hearts.
    /// </summary>
    public class HeartLvlAISubController : GardenAISubController
    {
        public LootChest[] ConsumeCostAndLvlUp() => HeartLvlAISubControllerExt.ConsumeCostAndLvlUp(this, context);
    }
}
