/*
 * Shows each missing ingredient's info and rounded count, plus the refill cost. The refill button
 * sends a refill request with the original costs and slot id and closes the dialog when the cost
 * is affordable; otherwise it opens the store for that cost.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.View
{
    public static class SanctuaryMissingIngredientsDialogController
    {
        public static void OnInitialize(CoreGame game, CoreGameView gameView, SanctuaryMissingIngredientsDialog dialog, MissingItemResult missingItemResult)
        {
            // Keys used to look up the info and count components inside each pooled ObjectData.
            var itemInfoName    = "Info";
            var itemCountName   = "Count";

            var pool = dialog.itemPool;
            // Releasing first keeps repeated initialization from stacking rows.
            pool.ReleaseAll();
            foreach (var item in missingItemResult.missingItems)
            {
                var obj = pool.Get<ObjectData>();
                obj.GetData<BarnItemInfo>(itemInfoName).Initialize(game, gameView, item.dropType);
                obj.GetData<Miraren.UI.UITextInt>(itemCountName).SetValue(item.dropCount.RoundToInt());
            }

            dialog.uiRefillCost.Initialize(game, gameView, missingItemResult.refillCost);
        }

        public static void OnRefillButtonClick(CoreGame game, CoreGameView gameView, SanctuaryMissingIngredientsDialog dialog, MissingItemResult missingItemResult)
        {
            if (game.IsHaveEnough(missingItemResult.refillCost))
            {
                // The request carries the original costs, not just the missing items, together
                // with the slot id.
                var viewEventData = EventDataPool.instance.GetViewEventSanctuaryRefillIngredientsRequestedData(missingItemResult.originalCosts, missingItemResult.decorSlotId);
                gameView.OnViewEventSanctuaryRefillIngredientsRequested(viewEventData);
                dialog.Close();
            }
            else
            {
                StoreOverlay.OpenStoreByChestWhenNotEnough(game, gameView, missingItemResult.refillCost);
            }
        }
    }
}
