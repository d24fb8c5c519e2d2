/*
 * Hatches an egg in a sanctuary decor slot at the view's request. The slot must be in the egg
 * state. If nothing is missing for the egg's requirement, the egg hatches at once. Otherwise, when
 * the SanctuaryBarnFull stat is above zero, a coroutine opens the missing ingredients dialog,
 * waits for it to close and, if the ingredients are now present, raises the same view event again
 * so the request comes back through this handler; when the stat is zero or less, only a floating
 * text is shown.
 */
using System.Collections;
using Miraren.Numeric;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;

namespace Miraren.TravellersCafe.EventsData
{
	public class ViewEventSanctuaryHatchEggRequestedAIHandler : ViewEventAIHandler
	{
		protected override void ExecuteInternal(GameLogicContext context, EventData myEventData)
		{
			var viewEventSanctuaryHatchEggRequestedData = (ViewEventSanctuaryHatchEggRequestedData)myEventData;
			if (string.IsNullOrEmpty(viewEventSanctuaryHatchEggRequestedData.decorSlotId))
			{
				global::SkyDebug.LogError($"[{nameof(ViewEventSanctuaryHatchEggRequestedAIHandler)}].{nameof(ExecuteInternal)}: Invalid Id");
				return;
			}

			SkyDebug.Log($"[{nameof(ViewEventSanctuaryHatchEggRequestedAIHandler)}] Hatch egg requested: Decor slot [{viewEventSanctuaryHatchEggRequestedData.decorSlotId}]");

			DecorSlot decorSlot = context.game.GetDecorSlot(viewEventSanctuaryHatchEggRequestedData.decorSlotId);

			// Any slot state other than an egg, including a slot that has not hatched into one, is
			// rejected.
			if (!(decorSlot.decorSlotState is DecorSlotStateEgg))
			{
				global::SkyDebug.LogError($"[{nameof(ViewEventSanctuaryHatchEggRequestedAIHandler)}].{nameof(ExecuteInternal)}: Invalid DecorSlotState");
				return;
			}
			var eggState = decorSlot.decorSlotState as DecorSlotStateEgg;
			// The missing items are worked out from the egg's requirement for this particular
			// slot.
			MissingItemResult missingItemResult = context.ai.GetSubController<SanctuaryAISubController>()
				.GetMissingIngredientsAndRefillCost(eggState.req, viewEventSanctuaryHatchEggRequestedData.decorSlotId);

			if (missingItemResult.missingItems.Length == 0)
			{
				context.ai.GetSubController<SanctuaryEggAISubController>().HatchEgg(viewEventSanctuaryHatchEggRequestedData.decorSlotId);
			}
			else
			{
				// When the stat is zero or less, the handler shows the refill title as floating
				// text and stops without opening a dialog.
				if (context.game.playerStatsManager.GetStats(PlayStats.SanctuaryBarnFull) <= 0)
				{
					DebugUtil.AddFloatingText(I2.Loc.ScriptLocalization.Sanctuary.RefillItemsTitle, 1.5f, default(UnityEngine.Vector3), 0.5f);
					return;
				}
				// The coroutine runs on the view object, so the wait spans frames instead of
				// blocking this handler.
				context.view.StartCoroutine(RequestRefillAndHatchEgg(context, missingItemResult, viewEventSanctuaryHatchEggRequestedData));
			}
		}

		private IEnumerator RequestRefillAndHatchEgg(GameLogicContext context, MissingItemResult missingItemResult, ViewEventSanctuaryHatchEggRequestedData eventData)
		{
			SanctuaryMissingIngredientsDialog dialog = ViewUtil.OpenMissingIngredientsDialog(context.game, context.view, missingItemResult);
			// Polls once per frame until the dialog is closed.
			while (dialog.isOpen)
			{
				yield return null;
			}

			// The original costs are checked again because the ingredients may or may not have
			// been refilled while the dialog was open.
			if (!context.game.IsHaveMissingIngredient(missingItemResult.originalCosts))
			{
				// The view event is raised again instead of hatching directly, so every check
				// above runs again against the new state.
				context.view.OnViewEventSanctuaryHatchEggRequested(eventData);
			}
		}
	}
}
