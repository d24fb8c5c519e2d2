/*
 * Asks the current festival controller to handle a bear claim request. Nothing happens when no
 * festival controller is current.
 */
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData;

public class HouseViewEventFestivalAFKRewardClaimRequestedAIHandler : HouseViewEventAIHandler
{
	protected override void ExecuteInternal(HouseLogicContext context, EventData myEventData)
	{
		// The result is discarded; the cast only checks that the event is of the expected type.
		_ = (ViewEventFestivalAFKRewardClaimRequestedData)myEventData;
		SkyDebug.Log("[HouseViewEventFestivalAFKRewardClaimRequestedAIHandler].ExecuteInternal");
		Miraren.AdorableGarden.AI.FestivalController curFestivalController = Miraren.AdorableGarden.AI.FestivalController.GetCurFestivalController(context.game);
		if (curFestivalController != null)
		{
			curFestivalController.OnClaimBearRequested(context);
		}
	}
}
