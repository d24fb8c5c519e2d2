using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.Template
{
    public abstract partial class LogicProjectStoryDef
    {
        /// <summary>
        /// The chapter story defs name the title the task, the unlock requirements the
        /// requirements, the rewards the estimates and the special guest's unit the view.
        /// </summary>
        protected LogicProjectStoryDef(StringParamLoc task, LootChest[] requirements, LootChest[] estimates, string viewName)
            : this(task, requirements, estimates, viewName, null)
        {
        }
    }
}
