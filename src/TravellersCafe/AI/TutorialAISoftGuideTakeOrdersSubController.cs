/*
 * Runs a soft guide that points at a guest who has waited over 4 seconds to order food, while the
 * player has taken fewer than 6 orders and is in the cafe. GetEligibleUnitId scans the second
 * child dispatcher for such a guest whose view has an order-food button, and both IsTrigger and
 * ExecuteTutorial call it. ExecuteTutorial taps the guest's select button repeatedly until the
 * guest's action is no longer AIActionOrderFood, the player leaves the cafe or an overlay opens.
 * The run counts as a success when the order action has ended.
 */
using System.Collections;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;

using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
	public class TutorialAISoftGuideTakeOrdersSubController : TutorialAISubController
	{
		public const string TUTORIAL_ID = "SoftGuideTakeOrders";
		bool isTutorialSuccess;

		public override bool IsTrigger(GameLogicContext context)
		{
			if (!string.IsNullOrEmpty(context.game.tutorialManager.curTutorial) && context.game.tutorialManager.curTutorial != "None")
			{
				return false;
			}
			// The guide is no longer offered once the OrdersTaken stat reaches 6.
			if (context.game.playerStatsManager.GetStats(PlayStats.OrdersTaken) >= 6)
			{
				return false;
			}
			if (context.game.CurRoomId != CoreGameSettings.GetSettings().cafeRoomId)
			{
				return false;
			}
			return GetEligibleUnitId(context) >= 0;
		}

		public override string GetTutorialId()
		{
			return TUTORIAL_ID;
		}
		public override bool IsLogAnalytics()
		{
			return false;
		}

		protected override string GetNextTutorialId()
		{
			return "None";
		}

		/// <summary>
		/// Returns the first unit in dispatcher order that qualifies, or -1. Example: a guest
		/// waiting 3 seconds is skipped; one waiting 5 seconds whose view has the order-food button
		/// is returned.
		/// </summary>
		long GetEligibleUnitId(GameLogicContext context)
		{
			AIDispatchAny dispatcherAny = (context.ai.aiCoreGame as AIDispatchCoreGame).aiDispatcherQueueToMain.aiDispatcherChildren[1] as AIDispatchAny;
			if (dispatcherAny is null || dispatcherAny.unitIds.Count <= 0)
			{
				return -1;
			}
			foreach (long instanceId in dispatcherAny.unitIds)
			{
				AIUnit aiUnit = context.ai.GetAIUnit(instanceId);
				if (aiUnit.GetCurAction() is AIActionOrderFood aiOrderFoodAction &&
					aiOrderFoodAction.waitingForOrderSec > 4f)
				{
					UnitView view = context.view.GetUnitView(aiUnit.unit.GetInstanceId());
					// Units whose view, order-food component or button is not present are skipped,
					// and the scan moves on to the next unit.
					if (view == null ||
						view.GetUnitViewComp<UnitViewCompCafeOrderFood>() == null ||
						view.GetUnitViewComp<UnitViewCompCafeOrderFood>().orderFoodButton == null)
					{
						continue;
					}
					return instanceId;
				}
			}
			return -1;
		}

		public override IEnumerator ExecuteTutorial(GameLogicContext context)
		{
			isTutorialSuccess = false;
			TutorialSubView tutorialView = context.view.GetSubView<TutorialSubView>();
			HeadsUpDisplaySubView hudView = context.view.GetSubView<HeadsUpDisplaySubView>();

			// The guest is looked up again at run start rather than kept from IsTrigger.
			long targetUnitId = GetEligibleUnitId(context);
			AIUnit aiUnit = context.ai.GetAIUnit(targetUnitId);
			UnitView unitView = context.view.GetUnitView(aiUnit.unit.GetInstanceId());
			UnitViewCompCafeOrderFood unitViewCompCafeOrderFood = unitView?.GetUnitViewComp<UnitViewCompCafeOrderFood>();
			// Without the order-food button the guide ends at once, unsuccessful.
			if (unitViewCompCafeOrderFood == null || unitViewCompCafeOrderFood.orderFoodButton == null)
			{
				yield break;
			}

			// The hand targets the unit's select button; orderFoodButton is only tested for
			// presence.
			System.Func<MonoBehaviour> orderFoodButton = () => { return unitView.GetSelectButton(); ; };

			var coreGame = context.ai.aiCoreGame;
			bool isFirstTap = true;
			bool isInterrupted = false;

			while (!isInterrupted)
			{
				// Checked before each tap, so a guest who has already moved on ends the loop
				// without another hand.
				if (aiUnit.GetCurAction() is not AIActionOrderFood)
				{
					isInterrupted = true;
					break;
				}

				// Offset and the Bottom orientation place the pointer relative to the guest's
				// select button rather than centred on it.
				yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, orderFoodButton, new TutorialSubViewController.TapHandOptions
				{
					delayTime = isFirstTap ? 0f : 1f,
					offset = new Vector2(-0.2f, 1f),
					pointerDir = TutorialPointer.PointOrientation.Bottom
				}, () =>
				{
					if (context.game.CurRoomId != CoreGameSettings.GetSettings().cafeRoomId)
					{
						isInterrupted = true;
						return true;
					}
					if (UIOverlayController.instance.GetFrontOverlay() != null)
					{
						isInterrupted = true;
						return true;
					}
					if (aiUnit.GetCurAction() is null || aiUnit.GetCurAction() is not AIActionOrderFood)
					{
						isInterrupted = true;
						return true;
					}
					return false;
				});
				isFirstTap = false;
			}
			// Success means only that the order action ended; leaving the room or opening an
			// overlay while the guest is still ordering yields no success, so the guide stays
			// available.
			if (aiUnit.GetCurAction() is null || aiUnit.GetCurAction() is not AIActionOrderFood)
			{
				isTutorialSuccess = true;
			}
		}

		public override void OnDone(GameLogicContext context)
		{
			if (isTutorialSuccess)
			{
				base.OnDone(context);
			}
		}
	}
}
