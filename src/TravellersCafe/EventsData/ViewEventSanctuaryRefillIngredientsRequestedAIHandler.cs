/*
 * Buys the missing sanctuary ingredients for a set of costs on a given decor slot.
 */
namespace Miraren.TravellersCafe.EventsData
{
    using Miraren.TravellersCafe.AI;
    using Miraren.TravellersCafe.Model;
    using SkyDebug = global::SkyDebug;

    // ---

    public class ViewEventSanctuaryRefillIngredientsRequestedAIHandler : ViewEventAIHandler
    {
        protected override void ExecuteInternal(GameLogicContext context,
            EventData myEventData)
        {
            var eventData = (ViewEventSanctuaryRefillIngredientsRequestedData)myEventData;

            SanctuaryAISubController subController = context.ai.GetSubController<SanctuaryAISubController>();
            // The missing list and refill price are worked out again here from the event's costs.
            // A null result or an empty missing list means there is nothing to buy and ends with
            // an error log.
            var missingRefillResult = subController.GetMissingIngredientsAndRefillCost(eventData.costs, eventData.requestDecorSlotId);
            if (missingRefillResult == null || missingRefillResult.missingItems.Length == 0)
            {
                SkyDebug.LogError($"[{nameof(ViewEventSanctuaryRefillIngredientsRequestedAIHandler)}].{nameof(ExecuteInternal)}: No missing items");
                return;
            }
            // When the player can't pay the refill cost, the request only logs an error and no
            // store is opened.
            if (!context.game.IsHaveEnough(missingRefillResult.refillCost))
            {
                SkyDebug.LogError($"[{nameof(ViewEventSanctuaryRefillIngredientsRequestedAIHandler)}].{nameof(ExecuteInternal)}: Player does not have enough cost");
                return;
            }

            subController.FillMissingIngredients(eventData.costs, eventData.requestDecorSlotId);
        }
    }
}
