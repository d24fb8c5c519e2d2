/*
 * Builds the localized description for a battle pass task from a key made of a fixed prefix and
 * the task's type.
 */
using Miraren.Util.Config;

namespace Miraren.AdorableGarden.Model
{
    public static class BPTaskExt
    {
        public static StringParamLoc GetDescription(BPTask task)
        {
            return new StringParamLoc($"BattlePassTask/{task.taskType}");
        }
    }
}
