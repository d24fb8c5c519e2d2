/*
 * Sells a number of one resource and pays out in the resource named by that item's sell price. The
 * player must hold at least the sell count, and the resource must map to item data. The sold
 * amount is then removed and the payout added, and the new payout balance is logged.
 */
using System.Collections;
using System.Collections.Generic;
using Miraren.Numeric;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Spec = Miraren.TravellersCafe.SpecType;
using ReplaceResource = System.Collections.Generic.KeyValuePair<Miraren.TravellersCafe.SpecType, System.Collections.Generic.IEnumerable<Miraren.TravellersCafe.SpecType>>;

namespace Miraren.TravellersCafe.EventsData
{
	public class ViewEventSellResourceAIHandler : ViewEventAIHandler
	{
		protected override void ExecuteInternal(GameLogicContext context, EventData eventData)
		{
			var data = eventData as ViewEventSellResourceData;
			var coreGame = context.game;
			var curResourceCount = coreGame.GetResourceCount(data.resource);
			if (curResourceCount < data.sellCount)
			{
				global::SkyDebug.LogError($"[{nameof(ViewEventSellResourceAIHandler)}].{nameof(ExecuteInternal)} Request to sell {data.resource} insufficient count {curResourceCount} vs {data.sellCount}");
				return;
			}

			var itemData = global::SpecTypeExtension.ToItemData(data.resource);
			if (itemData == null)
			{
				global::SkyDebug.LogError($"[{nameof(ViewEventSellResourceAIHandler)}].{nameof(ExecuteInternal)} Request to sell {data.resource} is not a valid resource type");
				return;
			}

			var sellPrice = itemData.sellPrice;

			// The payout is the sell price drop count times the sell count, rounded by RoundToInt;
			// for example, a drop count of 2 and 3 sold gives 6.
			int payoutCount = (sellPrice.dropCount * (SkyNum)data.sellCount).RoundToInt();
			// Both changes use ModifyResourceCount with signed amounts, removing the sold resource
			// before adding the payout.
			coreGame.ModifyResourceCount(data.resource, -data.sellCount);
			coreGame.ModifyResourceCount(sellPrice.specType, payoutCount);

			global::SkyDebug.LogWarning($"[ViewEventSellReousrceAIHandler].{nameof(ExecuteInternal)} Amount Of: {sellPrice.specType} {coreGame.GetResourceCount(sellPrice.specType)}");
		}
	}
}
