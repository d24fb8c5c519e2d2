/*
 * Validates a request to sell an item from the sanctuary barn and passes it to
 * SanctuaryAISubController.SellBarnItem. The id must resolve to a BarnItemData, and the count must
 * lie between 1 and the number of that item the player holds.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.EventsData
{
	public class ViewEventSanctuaryBarnSellItemRequestedAIHandler : ViewEventAIHandler
	{
		protected override void ExecuteInternal(GameLogicContext context, EventData myEventData)
		{
			var viewEventSanctuaryBarnSellItemRequestedData = (ViewEventSanctuaryBarnSellItemRequestedData)myEventData;

			// The as cast turns the id of an item that is not a barn item into null, so it is
			// rejected like an unknown id.
			BarnItemData barnItemData = ItemData.GetItemById(viewEventSanctuaryBarnSellItemRequestedData.barnItemId) as BarnItemData;
			if (barnItemData == null)
			{
				global::SkyDebug.LogError($"[{nameof(ViewEventSanctuaryBarnSellItemRequestedAIHandler)}].{nameof(ExecuteInternal)}: Invalid item id");
				return;
			}

			// Example: with 3 held, counts of 1 to 3 pass, while 0 or 4 are rejected.
			if (viewEventSanctuaryBarnSellItemRequestedData.sellCount <= 0 ||
				viewEventSanctuaryBarnSellItemRequestedData.sellCount > context.game.GetBarnItemCount(viewEventSanctuaryBarnSellItemRequestedData.barnItemId))
			{
				global::SkyDebug.LogError($"[{nameof(ViewEventSanctuaryBarnSellItemRequestedAIHandler)}].{nameof(ExecuteInternal)}: Invalid sell count");
				return;
			}

			context.ai.GetSubController<SanctuaryAISubController>().SellBarnItem(viewEventSanctuaryBarnSellItemRequestedData.barnItemId, viewEventSanctuaryBarnSellItemRequestedData.sellCount);
		}
	}
}
