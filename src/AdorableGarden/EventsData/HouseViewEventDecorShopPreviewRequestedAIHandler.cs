/*
 * Updates the preview in the DecorShop house. The old preview is always removed first. A new one
 * is placed only when the event carries a non-empty template id, so an empty or null id simply
 * clears the preview.
 */
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData;

public class HouseViewEventDecorShopPreviewRequestedAIHandler : HouseViewEventAIHandler
{
	protected override void ExecuteInternal(HouseLogicContext context, EventData myEventData)
	{
		ViewEventDecorShopPreviewRequestedData viewEventDecorShopPreviewRequestedData = (ViewEventDecorShopPreviewRequestedData)myEventData;
		context.Ai.RemoveHouseDecorPreview(global::Miraren.AdorableGarden.Model.HouseType.DecorShop);
		if (!string.IsNullOrEmpty(viewEventDecorShopPreviewRequestedData.decorTemplateId))
		{
			context.Ai.PlaceHouseDecorPreview(global::Miraren.AdorableGarden.Model.HouseType.DecorShop, viewEventDecorShopPreviewRequestedData.decorTemplateId, viewEventDecorShopPreviewRequestedData.pos, viewEventDecorShopPreviewRequestedData.scale);
		}
	}
}
