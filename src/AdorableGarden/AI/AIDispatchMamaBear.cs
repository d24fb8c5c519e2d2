/*
 * Table dispatcher with a fixed id and no next dispatcher. Its update only resolves the seat
 * placement, so held units get no actions from it, and its capacity check ignores pathingUnit.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.AI
{
    public class AIDispatchMamaBear : AIDispatchEatAtTable
    {
        public const string DISPATCHER_ID = "AIDispatchMamaBear";
        
        // seat placement, serve placement, table id
        public AIDispatchMamaBear(TableIds tableIds) : base(DISPATCHER_ID, tableIds, null)
        {
        }
        
        public override bool IsCanAccept(LogicContext context, Unit unit)
        {
            return unit != null;
        }

        public override bool IsMaxCapacity(LogicContext context)
        {
            // only accept 1 unit at a time
            return unitIds.Count > 0;
        }

        /// <summary>
        /// Hides rather than overrides the base method, which is not virtual: it returns true only
        /// when called through an AIDispatchMamaBear reference, while calls through an
        /// AIDispatchEatAtTable reference still run the base check.
        /// </summary>
        public bool IsGuestReadyToEat(LogicContext context, string cropTemplateId = null)
        {
            return true;
        }
        
        public override void OnUpdate10FPS(LogicContext context, float deltaTime10FPS)
        {
            Init(context);
        }
    }
}
