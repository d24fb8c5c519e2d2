/*
 * Base for concrete actions: stores the concrete runtime type's name as actionType, plus the given
 * instanceId.
 */
using ILRuntime.Runtime;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.AI
{
    public class AIAction : AIActionBase
    {
        public AIAction(long instanceId)
        {
            //type
            actionType = this.GetActualType().Name;
            this.instanceId = instanceId;
        }
    }
}
