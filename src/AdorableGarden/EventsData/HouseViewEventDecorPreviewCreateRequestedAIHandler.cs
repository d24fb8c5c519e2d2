/*
 * Handles a decor preview request by passing the event's house type, decor template id, position
 * and scale to the AI's PlaceHouseDecorPreview.
 */
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData;

public class HouseViewEventDecorPreviewCreateRequestedAIHandler : HouseViewEventAIHandler
{
	protected override void ExecuteInternal(HouseLogicContext context, EventData myEventData)
	{
		// The cast relies on the dispatch table sending only this data type here; any other type
		// throws InvalidCastException.
		ViewEventHouseDecorPreviewCreateRequestedData viewEventHouseDecorPreviewCreateRequestedData = (ViewEventHouseDecorPreviewCreateRequestedData)myEventData;
		SkyDebug.Log("[HouseViewEventDecorPreviewCreateRequestedAIHandler].ExecuteInternal");
		context.Ai.PlaceHouseDecorPreview(viewEventHouseDecorPreviewCreateRequestedData.houseType, viewEventHouseDecorPreviewCreateRequestedData.decorTemplateId, viewEventHouseDecorPreviewCreateRequestedData.pos, viewEventHouseDecorPreviewCreateRequestedData.scale);
	}
}
