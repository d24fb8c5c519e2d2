using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// Mama Bear waits with rewards to pick from; once one is claimed she is marked completed.
    /// </summary>
    public class UnitStateMamaBearReward : UnitState
    {
        public LootChoice[] choice;
        public bool isCompleted;

        public UnitStateMamaBearReward(LootChoice[] choice)
        {
            this.choice = choice ?? new LootChoice[0];
        }
    }

    /// <summary>
    /// Mama Bear sleeps until her next rewards are ready.
    /// </summary>
    public class UnitStateMamaBearHibernate : UnitState
    {
    }
}
