/*
 * Runs a scripted tutorial under an input lock: it highlights the SecondCurrency resource on the
 * HUD, has the player swipe left to the bakery room, shows the SecondCurrency cost of unlocking
 * it, then has the player swipe back right to the cafe. Each swipe phase forces drag processing
 * on, locks the room scroller's direction, polls each frame until the current room changes, then
 * restores the flags. It keeps the base IsTrigger, so it runs when the manager's current tutorial
 * is its own ID, and OnDone hands over to "UseOliver".
 */
using System.Collections;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI;
using Miraren.Util;

namespace Miraren.TravellersCafe.AI
{
	public class TutorialAIStarsSubController : TutorialAISubController
	{
		public const string TUTORIAL_ID = "Stars";

		public override string GetTutorialId()
		{
			return TUTORIAL_ID;
		}

		protected override string GetNextTutorialId()
		{
			return "UseOliver";
		}

		public override IEnumerator ExecuteTutorial(GameLogicContext context)
		{
			// The lock is held through every dialog and both swipes and released only by
			// EndInputLock at the end.
			TutorialSubViewController.StartInputLock();

			TutorialSubView tutorialView = context.view.GetSubView<TutorialSubView>();
			CoreGameSettings coreGameSettings = CoreGameSettings.GetSettings();
			HeadsUpDisplaySubView hudView = context.view.GetSubView<HeadsUpDisplaySubView>();

			//DISPLAY ARROWS
			UIResourceView promoteUIResourceView = hudView.GetResourceViewBySpecType(SpecType.SecondCurrency);
			// Highlight and arrow stay up during the first dialog and are cleared right after it.
			TutorialSubViewController.DisplayHighlight(tutorialView, promoteUIResourceView.transform);
			TutorialSubViewController.DisplayArrow(tutorialView, promoteUIResourceView.transform);

			yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, DialogSequence.Create(
				DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.Right, "Keep upgrading our cafe to increase the rating above.")
			));

			//CLEAN UP
			TutorialSubViewController.StopHighlight(tutorialView);
			TutorialSubViewController.StopArrows(tutorialView);

			RoomsSubView roomsSubView = context.view.GetSubView<RoomsSubView>();

			// Saved once before the first swipe and restored after each swipe phase.
			bool originalIsProcessDrag = SelectiveInputModule.current.isProcessDrag;
			SelectiveInputModule.current.isProcessDrag = true;
			// The scroller gets a SelectiveInputTarget, and with drag processing on and the
			// direction locked left, the swipe toward the bakery is the move the player is given.
			roomsSubView.roomScroller.gameObject.AddComponent<SelectiveInputTarget>();
			roomsSubView.roomScroller.isLockDir = true;
			roomsSubView.roomScroller.lockDir = RoomData.RoomDir.RoomDirLeft;
			TutorialSubViewController.DisplaySwipingHand(tutorialView, RoomData.RoomDir.RoomDirLeft);
			string bakeryRoomTemplateId = coreGameSettings.bakeryRoomId;
			// Polls once per frame until the current room is the bakery; the swiping hand stays
			// until then.
			while (context.game.CurRoomId != bakeryRoomTemplateId)
			{
				yield return null;
			}
			TutorialSubViewController.StopSwipingHand(tutorialView);
			roomsSubView.roomScroller.isLockDir = false;
			SelectiveInputModule.current.isProcessDrag = originalIsProcessDrag;

			RoomView bakeryRoomView = roomsSubView.GetRoomViewByTemplateId(bakeryRoomTemplateId);
			// Points at the bakery lock view's requirement text while the cost dialog is shown.
			TutorialSubViewController.DisplayHighlight(tutorialView, bakeryRoomView.roomLockView.unlockReqText.transform);
			TutorialSubViewController.DisplayArrow(tutorialView, bakeryRoomView.roomLockView.unlockReqText.transform);

			RoomData roomData = RoomData.GetRoomByTemplateId(CoreGameSettings.GetSettings().bakeryRoomId);
			int starCost = 0;
			// starCost stays 0 when the room data is missing, has no unlock requirement, or that
			// requirement is not SecondCurrency; otherwise its drop count is rounded with
			// RoundToInt.
			if (roomData is not null && roomData.unlockRequirement != null && roomData.unlockRequirement.specType == SpecType.SecondCurrency)
			{
				starCost = roomData.unlockRequirement.dropCount.RoundToInt();
			}

			// Placeholder {1} takes the cost and {0} the currency icon string, so the number is
			// shown before the icon.
			yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, DialogSequence.Create(
				DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.Right, new StringParamLoc("We need {1}{0} to restore this bakery.", SpecType.SecondCurrency.ToIconString(), starCost))
			));

			//CLEAN UP
			TutorialSubViewController.StopHighlight(tutorialView);
			TutorialSubViewController.StopArrows(tutorialView);

			yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, DialogSequence.Create(
				DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_JOY, UnitSpeechBubble.Position.Right, "This is where Alessia and I... <blush> <i>held hands</i>.")
			));

			yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, DialogSequence.Create(
				DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_ANGRY, UnitSpeechBubble.Position.Right, "I can't let her see the bakery in ruin!")
			));

			// The second swipe reuses the SelectiveInputTarget added earlier; only drag processing
			// and the lock direction change, now to the right.
			SelectiveInputModule.current.isProcessDrag = true;
			roomsSubView.roomScroller.isLockDir = true;
			roomsSubView.roomScroller.lockDir = RoomData.RoomDir.RoomDirRight;
			TutorialSubViewController.DisplaySwipingHand(tutorialView, RoomData.RoomDir.RoomDirRight);
			string cafeRoomTemplateId = coreGameSettings.cafeRoomId;
			// Waits each frame until the player is back in the cafe room before drag processing is
			// restored and input unlocked.
			while (context.game.CurRoomId != cafeRoomTemplateId)
			{
				yield return null;
			}
			TutorialSubViewController.StopSwipingHand(tutorialView);
			roomsSubView.roomScroller.isLockDir = false;
			SelectiveInputModule.current.isProcessDrag = originalIsProcessDrag;

			TutorialSubViewController.EndInputLock();
		}
	}
}
