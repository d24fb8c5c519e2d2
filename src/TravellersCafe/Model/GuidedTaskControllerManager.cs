/*
 * Null-tolerant completion check: a null task or missing controller counts as incomplete;
 * otherwise the task's controller decides.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.Model {
    public static class GuidedTaskControllerManager {
        public static bool IsComplete(GuidedTask guidedTask, CoreGame game) {
            var controller = GuidedTaskController.GetGuidedTaskController(guidedTask);
            if (controller == null) return false;

            return controller.IsComplete(guidedTask, game);
        }
    }
}
