/*
 * Holds a battle-pass task's type and hands description building to BPTaskExt. BPTaskType lists
 * the goals a task can track, and the view's task-complete event carries one of them.
 */
namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// A battle-pass task: what to do (taskType).
    /// </summary>
    public partial class BPTask
    {
        public BPTaskType taskType;

        public StringParamLoc GetDescription() => BPTaskExt.GetDescription(this);
    }

    public enum BPTaskType
    {
        Coins,
        CoinsAppPurchases,
        PlayerXp,
        AutoGarden,
        ExtraFarming,
        CompleteBPTask,
        BrainRushPlayed,
        BrainRushWon,
        FrogGame,
        TipTapPlayed,
    }
}
