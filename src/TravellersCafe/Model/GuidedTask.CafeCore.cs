using Miraren.TravellersCafe.Core;

namespace Miraren.TravellersCafe.Model
{
    public abstract partial class GuidedTask
    {
        /// <summary>
        /// Whether the task is done, by the rule of its kind's controller.
        /// </summary>
        public bool IsComplete(CoreGame game) => GuidedTaskControllerManager.IsComplete(this, game);
    }
}
