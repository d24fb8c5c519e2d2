/*
 * Clears the decor preview for the house type named in the event, through the AI's
 * RemoveHouseDecorPreview.
 */
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData;

public class HouseViewEventDecorPreviewRemoveRequestedAIHandler : HouseViewEventAIHandler
{
	protected override void ExecuteInternal(HouseLogicContext context, EventData myEventData)
	{
		ViewEventHouseDecorPreviewRemoveRequestedData viewEventHouseDecorPreviewRemoveRequestedData = (ViewEventHouseDecorPreviewRemoveRequestedData)myEventData;
		SkyDebug.Log("[HouseViewEventDecorPreviewRemoveRequestedAIHandler].ExecuteInternal");
		// Only the house type is read from the event; no decor id is needed to remove the preview.
		context.Ai.RemoveHouseDecorPreview(viewEventHouseDecorPreviewRemoveRequestedData.houseType);
	}
}
