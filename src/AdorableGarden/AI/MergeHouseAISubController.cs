/*
 * Forwards the merge event's house AI work to MergeHouseAISubControllerExt: its first update, its
 * tick, its event reset, item creation and order completion. From one call to the next, the
 * extension takes the controller and the context in differing orders.
 */
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The merge event's house AI: board, generators, bubbles and orders (MergeHouseAISubControllerExt).
    /// </summary>
    public class MergeHouseAISubController : HouseAISubController
    {
        /// <summary>
        /// The override name differs from the extension's: OnFirstUpdate calls FirstUpdate, passing
        /// the controller before the context.
        /// </summary>
        public override void OnFirstUpdate(HouseLogicContext context) => MergeHouseAISubControllerExt.FirstUpdate(this, context);

        public override void OnUpdateFourFPS(HouseLogicContext context, float deltaTime) => MergeHouseAISubControllerExt.OnUpdateFourFPS(this, context, deltaTime);

        /// <summary>
        /// From here on the context comes first and the controller second, and the stored context
        /// field is used rather than a parameter.
        /// </summary>
        public void LocalInitializeToCurEvent(bool isForced) => MergeHouseAISubControllerExt.LocalInitializeToCurEvent(context, this, isForced);

        public void OnModelEventMergeItemCreatedOrQueued(string itemTemplateId) => MergeHouseAISubControllerExt.OnModelEventMergeItemCreatedOrQueued(context, this, itemTemplateId);

        /// <summary>
        /// The two order calls reach separate extension methods: one is named for completing an
        /// order and generating orders, the other for completion only.
        /// </summary>
        public void CompleteOrderAndGenerateOrders(uint orderId) => MergeHouseAISubControllerExt.CompleteOrderAndGenerateOrders(context, this, orderId);

        public void CompleteOrder(uint orderId) => MergeHouseAISubControllerExt.CompleteOrder(context, this, orderId);

        /// <summary>
        /// Only context.Game is passed, so item creation needs neither the controller nor the rest
        /// of the context.
        /// </summary>
        public MergeItem CreateNewItemOnly(string itemId, MergeItemStatus status) => MergeHouseAISubControllerExt.CreateNewItemOnly(context.Game, itemId, status);
    }
}
