/*
 * Passes the confirmed decor template id to DailyDecorShopController.OnPurchaseConfirmed, together
 * with the house context.
 */
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData;

public class HouseViewEventDecorShopPurchaseConfirmedAIHandler : HouseViewEventAIHandler
{
	protected override void ExecuteInternal(HouseLogicContext context, EventData myEventData)
	{
		ViewEventDecorShopPurchaseConfirmedData viewEventDecorShopPurchaseConfirmedData = (ViewEventDecorShopPurchaseConfirmedData)myEventData;
		Miraren.AdorableGarden.AI.DailyDecorShopController.OnPurchaseConfirmed(context, viewEventDecorShopPurchaseConfirmedData.decorTemplateId);
	}
}
