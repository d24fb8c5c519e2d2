using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// Mama Bear waits at her table with a reward to pick from her choices; a tap opens the pick,
    /// and a claimed pick completes the state.
    /// </summary>
    public class UnitStateMamaBearReward : UnitState
    {
        public LootChoice[] choice;
        public bool isCompleted;

        public UnitStateMamaBearReward(LootChoice[] choice)
        {
            this.choice = choice;
        }
    }
}
