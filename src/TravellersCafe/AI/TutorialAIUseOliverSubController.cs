/*
 * Coroutine script for the UseOliver tutorial. With input locked, it moves to the cafe room, plays
 * the promoter dialog and makes sure there is at least one espresso. It then points a hand at the
 * promoter unit until its auto-promote overlay opens, and then at that overlay's watch-ads button.
 * After a one-second wait it highlights the star counter while the chef states the bakery's star
 * unlock cost, then ends with a final chef dialog and unlocks input. Analytics logs steps 1 to 5
 * along the way, and GetNextTutorialId returns "None".
 */
using System.Collections;

using I2.Loc;

using Miraren.Analytics;
using Miraren.BattlePop;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using Miraren.Util;
using Miraren.UI;

using UnityEngine;

using Position = Miraren.TravellersCafe.View.UnitSpeechBubble.Position;

namespace Miraren.TravellersCafe.AI
{
	public class TutorialAIUseOliverSubController : TutorialAISubController
	{
		public const string TUTORIAL_ID = "UseOliver";

		public override string GetTutorialId()
		{
			return TUTORIAL_ID;
		}

		protected override string GetNextTutorialId()
		{
			return "None";
		}

		public override IEnumerator ExecuteTutorial(GameLogicContext context)
		{
			TutorialSubViewController.StartInputLock();
			TutorialSubView tutorialView = context.view.GetSubView<TutorialSubView>();
			UIOverlayController.instance.ClearOverlays();
			RoomsSubView roomsSubView = context.view.GetSubView<RoomsSubView>();

			// Nav to cafe room
			context.game.SetCurRoomId(CoreGameSettings.GetSettings().cafeRoomId);
			// Yields frame by frame until the room scroller stops scrolling after the room change.
			while (roomsSubView.roomScroller.isScrolling)
				yield return null;
			
			// start of tutorial
			SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 1, "start");

			yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("PromoterStaffUnitData", Position.LEFT,
						ScriptLocalization.Tutorial_UseOliver.A_PromoterNoPay,
						ScriptLocalization.Tutorial_UseOliver.B_PromoterEspresso
						)
				)
			);

			SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 2, "promoter_dialog");
			// Tops espresso up to exactly one only when the player has none, so an existing stock
			// is left alone.
			if (context.game.GetResourceCount(SpecType.ESPRESSO) <= 0)
			{
				context.game.ModifyResourceCount(SpecType.ESPRESSO, 1L);
			}

			Unit unit = context.game.GetUnitByTemplateId("PromoterStaffUnitData");
			// The promoter's view may not exist yet, so this yields each frame until it does; the
			// delegate below reads the button only when called.
			while (context.view.GetUnitView(unit.GetInstanceId()) == null)
				yield return null;
			UnitView unitView = context.view.GetUnitView(unit.GetInstanceId());

			System.Func<MonoBehaviour> toClick = delegate ()
		   	{
			    return unitView.GetSelectButton();
		   	};

			yield return TutorialSubViewController.TapWithHandAndSpeechBubble(context.view, tutorialView, toClick,
				FloatMessage.ToMessage(ScriptLocalization.Tutorial_UseOliver.Guide02),
				new TutorialSubViewController.TapHandOptions { offset = new Vector2(-0.2f, 1.5f), pointerDir = TutorialPointer.PointOrientation.RIGHT },
				new TutorialSubViewController.SpeechBubbleOptions { followOffset = new Vector2(0f, -1f), arrowDir = SpeechBubble.PointerDirection.TU },
				delegate ()
				{
					SelectiveInputModule selectiveInput = toClick().gameObject.GetComponent<SelectiveInputModule>();
					SkyDebug.Log("[TutorialAIUseOliverSubController].isInterrupt selectiveInput: " + selectiveInput);
					return false;
				});

			// Waits until the auto-promote overlay is frontmost, which shows the tap on the
			// promoter took effect before its button is read.
			while (!(UIOverlayController.instance.GetFrontOverlay() is StaffPromoterAutoPromoteView))
				yield return null;
			SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 3, "tapped_promoter");

			StaffPromoterAutoPromoteView autoPromoteView = UIOverlayController.instance.GetFrontOverlay() as StaffPromoterAutoPromoteView;

			System.Func<MonoBehaviour> toClick2 = delegate ()
			{
				return autoPromoteView.watchAdsButton;
			};

			yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, toClick2);

			SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 4, "started_auto_promote");
			yield return new WaitForSeconds(1f); // wait for ad
			UIResourceView resourceView = context.view.GetSubView<HeadsUpDisplaySubView>().GetResourceViewBySpecType(SpecType.STARS);
			TutorialSubViewController.DisplayHighlight(tutorialView, resourceView.transform);
			TutorialSubViewController.DisplayArrow(tutorialView, resourceView.transform);

			RoomData roomData = RoomData.GetRoomByTemplateId(CoreGameSettings.GetSettings().bakeryRoomId);
			// Stays 0 unless the bakery room has an unlock requirement paid in stars; that rounded
			// star count is the number the chef dialog shows.
			int flourCost = 0;
			if (roomData != null && roomData.unlockRequirement != null
				&& roomData.unlockRequirement.specType == SpecType.STARS)
			{
				flourCost = roomData.unlockRequirement.dropCount.RoundToInt();
			}
			
			yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, Position.RIGHT,
						new StringParamLoc(ScriptLocalization.Tutorial_UseOliver.C_ChefKeepUpgrading, SpecType.STARS.ToIconString()),
						new StringParamLoc(ScriptLocalization.Tutorial_UseOliver.D_ChefNextGoal, SpecType.STARS.ToIconString(), flourCost)
						)
				)
			);

			// The highlight and arrow on the star counter stay up through the first chef dialog
			// and are cleared before the second.
			TutorialSubViewController.StopHighlight(tutorialView);
			TutorialSubViewController.StopArrows(tutorialView);

			yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, Position.RIGHT,
						ScriptLocalization.Tutorial_UseOliver.E_ChefBetterManager,
						ScriptLocalization.Tutorial_UseOliver.F_ChefSalvageCafe
						)
				)
			);

			// End of tutorial
			SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 5, "chef_dialog_complete");

			// Pairs with StartInputLock at the start of the coroutine.
			TutorialSubViewController.EndInputLock();
		}

	}
}
