/*
 * Keeps a decor-shop guest in a click-wait state and, on a tick that sees a click, opens the shop
 * through the garden context.
 */
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.AI
{
    public class AIActionDecorShopGuestWait : AIAction
    {
        public AIActionDecorShopGuestWait(long instanceId) : base(instanceId)
        {
        }

        public override void OnUpdate(LogicContext context, float deltaTime, Unit unit)
        {
            if (unit.unitState == null || !(unit.unitState is UnitStateDecorShopGuestWaitForClick state))
            {
                unit.SetUnitState(new UnitStateDecorShopGuestWaitForClick());
                return;
            }

            var isClicked = state.isClicked;
            // The click flag is consumed before the sub-controller check, so a click seen when no
            // daily decor-shop sub-controller exists is dropped, not carried to a later tick.
            state.isClicked = false;

            var logicContext = context as GardenLogicContext;
            var dailyDecorShopAISubController = logicContext?.Ai.GetAISubController<DailyDecorShopGardenAISubController>();
            if (dailyDecorShopAISubController == null) return;

            if (isClicked)
                logicContext.OpenShop();
        }
    }
}
