/*
 * Claims an item crafted in a sanctuary maker slot. The decor slot id must be non-empty, and the
 * slot must be in the craft state with a craft slot array. The index must be below the array's
 * length and the craft slot at it must be non-null. Only then does
 * SanctuaryAISubController.ClaimCraftedItem get the fly-up position and barn full flag from the
 * event.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.EventsData
{
	public class ViewEventSanctuaryMakerClaimItemRequestedAIHandler : ViewEventAIHandler
	{
		protected override void ExecuteInternal(GameLogicContext context, EventData myEventData)
		{
			var viewEventSanctuaryMakerClaimItemRequestedData = (ViewEventSanctuaryMakerClaimItemRequestedData)myEventData;

			if (string.IsNullOrEmpty(viewEventSanctuaryMakerClaimItemRequestedData.decorSlotId))
			{
				global::SkyDebug.LogError($"[{nameof(ViewEventSanctuaryMakerClaimItemRequestedAIHandler)}].{nameof(ExecuteInternal)}: Invalid Id");
				return;
			}

			global::SkyDebug.Log($"[{nameof(ViewEventSanctuaryMakerClaimItemRequestedAIHandler)}] " +
				$"Claim Item: " +
				$"Decor slot [{viewEventSanctuaryMakerClaimItemRequestedData.decorSlotId}], " +
				$"Slot index [{viewEventSanctuaryMakerClaimItemRequestedData.craftSlotIndex}]");

			// The null-conditional chain and the as cast yield null for a missing decor slot or a
			// state other than crafting, and the next check rejects that.
			DecorSlotStateCraft crafterState = context.game.GetDecorSlot(viewEventSanctuaryMakerClaimItemRequestedData.decorSlotId)?.decorSlotState as DecorSlotStateCraft;
			// These early returns log nothing, unlike the empty id check above.
			if (crafterState?.craftSlots == null || viewEventSanctuaryMakerClaimItemRequestedData.craftSlotIndex >= crafterState.craftSlots.Length)
			{
				return;
			}

			CraftSlot slot = crafterState.craftSlots[viewEventSanctuaryMakerClaimItemRequestedData.craftSlotIndex];
			// A null entry in the craft slot array returns without claiming.
			if (slot == null)
			{
				return;
			}

			context.ai.GetSubController<SanctuaryAISubController>().ClaimCraftedItem(viewEventSanctuaryMakerClaimItemRequestedData.decorSlotId, viewEventSanctuaryMakerClaimItemRequestedData.craftSlotIndex, viewEventSanctuaryMakerClaimItemRequestedData.flyUpWorldPosition, viewEventSanctuaryMakerClaimItemRequestedData.isVerifyBarnFull);
		}
	}
}
