/*
 * Runs a popup for selling part of one barn item's stock. OnInitialize places the panel, shows the
 * item and sets a default quantity. It prices that quantity as the item's unit sell price times
 * the count and stores the count, maximum and price on the view. The minus and plus handlers
 * change the count one step at a time within 1..stock and share one refresh routine. The sell
 * handler raises a request event with the chosen count and hides the panel. The view's state is
 * filled by OnInitialize, and the other handlers read it.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public static class BarnItemSellViewController
    {
        public static void OnInitialize(CoreGame game, CoreGameView gameView, BarnItemSellView sellView, string barnItemId, RectTransform targetTrans)
        {
            sellView.panelTrans.position = targetTrans.position;
            BarnItemData barnItem = ItemData.GetItemById(barnItemId) as BarnItemData;
            sellView.BarnItem = barnItem;
            sellView.nameText.SetText(barnItem.name);
            sellView.anchorIcon.SetPrefab(barnItem.iconPrefab);
            sellView.anchorIcon.AddChild();

            int barnItemCount = game.GetBarnItemCount(barnItemId);
            // Float division, so an odd stock rounds up instead of truncating: stock 5 gives 2.5,
            // which becomes 3; stock 1 gives 1; stock 0 gives 0.
            int sellBarnItemCount = Mathf.CeilToInt(barnItemCount / 2f);
            sellView.countText.SetValue(sellBarnItemCount);
            sellView.CurSellCount = sellBarnItemCount;
            sellView.MaxSellCount = barnItemCount;

            // A separate Chest holds the shown total, so the template's dropCount can stay the
            // per-unit price. With unit 10 and count 3, the total is 30.
            LootData.Chest sellPrice = new LootData.Chest(barnItem.sellPrice);
            sellPrice.dropCount *= sellView.CurSellCount;
            sellView.CurSellPrice = sellPrice;
            sellView.uiSellPrice.Initialize(game, gameView, sellPrice);

            // A count of 0 or 1 disables minus. Plus is disabled once the count reaches stock, so
            // a stock of 1 leaves both buttons inactive.
            sellView.minusButton.buttonState = sellView.CurSellCount <= 1 ? ButtonState.Inactive : ButtonState.Default;
            sellView.plusButton.buttonState = sellView.CurSellCount >= sellView.MaxSellCount ? ButtonState.Inactive : ButtonState.Default;
        }

        public static void OnMinusButtonClick(CoreGame game, CoreGameView gameView, BarnItemSellView sellView)
        {
            // Matches the inactive minus state, so a click cannot take the count below 1.
            if (sellView.CurSellCount <= 1)
                return;

            sellView.CurSellCount--;
            UpdateUIBySellCount(game, gameView, sellView);
        }

        public static void OnPlusButtonClick(CoreGame game, CoreGameView gameView, BarnItemSellView sellView)
        {
            if (sellView.CurSellCount >= sellView.MaxSellCount)
                return;

            sellView.CurSellCount++;
            UpdateUIBySellCount(game, gameView, sellView);
        }

        public static void OnSellButtonClick(CoreGame game, CoreGameView gameView, BarnItemSellView sellView)
        {
            if (sellView.BarnItem == null)
                return;

            // Only the template id and count are sent. The sale itself happens in the view's
            // request handler, not here.
            gameView.OnViewEventSanctuaryBarnSellItemRequested(EventDataPool.instance.GetViewEventSanctuaryBarnSellItemRequestedData(sellView.BarnItem.templateId, sellView.CurSellCount));
            sellView.panelWidget.Hide();
        }

        private static void UpdateUIBySellCount(CoreGame game, CoreGameView gameView, BarnItemSellView sellView)
        {
            if (sellView.BarnItem == null)
                return;

            sellView.countText.SetValue(sellView.CurSellCount);

            // The total is recomputed from the unit price instead of scaled in place, so repeated
            // clicks do not compound. Going from 3 to 2 at unit 10 gives 20.
            sellView.CurSellPrice.dropCount = sellView.BarnItem.sellPrice.dropCount * sellView.CurSellCount;
            sellView.uiSellPrice.Initialize(game, gameView, sellView.CurSellPrice);

            sellView.minusButton.buttonState = sellView.CurSellCount <= 1 ? ButtonState.Inactive : ButtonState.Default;
            sellView.plusButton.buttonState = sellView.CurSellCount >= sellView.MaxSellCount ? ButtonState.Inactive : ButtonState.Default;
        }
    }
}
