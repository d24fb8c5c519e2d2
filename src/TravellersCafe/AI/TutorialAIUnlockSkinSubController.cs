/*
 * Walks the player through making a first skin, starting from the staff screen. It makes sure the
 * tutorial staff unit exists and then waits for any full-figure dialog to finish. Next it guides
 * taps through a chain of overlays: the staff manage list, that staff's info screen, its skin tab,
 * the skin matching the treasure hunt's first tutorial reward, and that skin's upgrade button.
 * Each tap is followed by a per-frame wait for the next overlay type to reach the front. Once the
 * player closes every overlay, a final dialog plays, both locks are released, and the lodge story
 * is started if it is next in the queue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Miraren.Analytics;
using Miraren.Util;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.TravellersCafe.Model;
using Miraren.UI.MetaUI;
using Miraren.TravellersCafe.Template;
using I2.Loc;

namespace Miraren.TravellersCafe.AI
{
	public class TutorialAIUnlockSkinSubController : TutorialAISubController
	{
		// ==================================================================================================================
		#region consts. ==================================================================================================
		public const string TUTORIAL_ID = "UnlockSkin";

		public override string GetTutorialId()
		{
			return TUTORIAL_ID;
		}

		protected override string GetNextTutorialId()
		{
			// Returns the literal "None" as the next id rather than a null string.
			return "None";
		}
		#endregion ////////////////////////////////////////////////////////// consts. ///////
		// ==================================================================================================================

		// ==================================================================================================================
		#region TutorialAISubController. =================================================================================
		public override IEnumerator ExecuteTutorial(GameLogicContext context)
		{
			SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 1, "start");
			TutorialSubViewController.StartInputLock();
			context.ai.IncPauseLock(TUTORIAL_ID);
			TutorialSubView tutorialView = context.view.GetSubView<TutorialSubView>();

			// The staff unit is unlocked here only if the staff manager has no entry for it, so
			// the list cell targeted later exists.
			string tutorialStaffId = "AccountantStaffUnitData";
			if (context.game.staffManager.Get(tutorialStaffId) == null)
				context.game.UnlockStaff(tutorialStaffId, false, true);

			// Waits out any full-figure dialog still playing, so the hand prompts do not overlap
			// it.
			while (TutorialSubViewController.IsFullFigureDialogPlaying(tutorialView))
				yield return null;

			TutorialSubViewController.StartInputLock();
			HeadsUpDisplaySubView hudView = context.view.GetSubView<HeadsUpDisplaySubView>();
			// The button lambdas are evaluated when TapWithHand calls them, which happens after
			// the HUD and overlays exist rather than when the lambda is created.
			yield return TutorialSubViewController.TapWithHandAndSpeechBubble(context.view, tutorialView, () => hudView.staffManageButton.button, FloatMessage.ToMessage(ScriptLocalization.Tutorial_UnlockSkin.Guide01),
				new TutorialSubViewController.TapHandOptions { offset = new Vector2(-0.2f, 0), pointerDir = TutorialPointer.PointOrientation.HandRight }
				, new TutorialSubViewController.SpeechBubbleOptions { followOffset = new Vector2(0, 1.5f), arrowDir = SpeechBubble.PointerDirection.Down });
			SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 2, "open_staff_overlay");
			// Each hop between screens follows the same pattern: tap, then poll per frame until an
			// overlay of the expected type is in front, then read that overlay.
			while ((MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() as StaffManageView) == null)
				yield return null;
			StaffManageView staffManageView = MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() as StaffManageView;

			// The list must finish initializing before ScrollTo can return the cell for the staff
			// id.
			yield return staffManageView.scroller.WaitForInitializeDone();
			StaffManageCellView promoterCellView = staffManageView.ScrollTo(tutorialStaffId);
			yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, () => promoterCellView.button);
			SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 3, "tapped_accountant");
			while ((MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() as StaffInfoView) == null)
				yield return null;
			StaffInfoView staffInfoView = MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() as StaffInfoView;

			yield return TutorialSubViewController.TapWithHandAndSpeechBubble(context.view, tutorialView,
				() => staffInfoView.tabWidget.tabBar.GetTabToggle((int)StaffInfoView.TabType.Skin), FloatMessage.ToMessage(ScriptLocalization.Tutorial_UnlockSkin.Guide02),
				new TutorialSubViewController.TapHandOptions { offset = new Vector2(-0.2f, 0), pointerDir = TutorialPointer.PointOrientation.HandRight }
				, new TutorialSubViewController.SpeechBubbleOptions { followOffset = new Vector2(0, -1.3f), arrowDir = SpeechBubble.PointerDirection.Up });
			SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 4, "tapped_skins_tab");
			// Selecting the tab is not enough: the loop also waits for the tab switch animation to
			// finish and for the skin scroller to become active, because the scroller cannot
			// initialize until it is enabled.
			while (staffInfoView.tabWidget.currentIndex != (int)StaffInfoView.TabType.Skin
				|| staffInfoView.tabWidget.isAnimating == true
				|| staffInfoView.skinScroller.isActiveAndEnabled == false)
				yield return null;
			yield return staffInfoView.skinScroller.WaitForInitializeDone();

			// The skin shown is the drop type of the treasure hunt's first tutorial reward. If
			// ScrollTo finds no cell, the null-conditional passes null as the target instead of
			// throwing.
			yield return TutorialSubViewController.TapWithHand(context.view, tutorialView,
				() => staffInfoView.skinScroller.ScrollTo(TreasureHuntSettings.GetSettings().tutorialFirstReward.dropType)?.button);
			SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 5, "tapped_specific_skin");
			while ((MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() as SkinInfoView) == null)
				yield return null;
			SkinInfoView skinInfoView = MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() as SkinInfoView;

			yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, () => skinInfoView.upgradeButton);
			SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 6, "tapped_make_skin");
			// Input is released after the upgrade tap so the player can finish the upgrade and
			// close the screens.
			TutorialSubViewController.EndInputLock();

			// Waits until no overlay remains before re-locking input for the final dialog.
			while (MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() != null)
				yield return null;
			SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 7, "closed_all_overlays");
			TutorialSubViewController.StartInputLock();
			yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, DialogSequence.Create(
				DialogMessage.Create(typeof(IcebreakerStaffUnitData).Name, UnitSpeechBubble.Position.Left,
					ScriptLocalization.Tutorial_UnlockSkin.Icebreaker03,
					ScriptLocalization.Tutorial_UnlockSkin.Icebreaker04
				)
			), true);
			SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 8, "final_dialog");
			// The locks are released before the story starts, so the story runs with input
			// unlocked and the AI pause lock removed.
			context.ai.DecPauseLock(TUTORIAL_ID);
			TutorialSubViewController.EndInputLock();

			StoryBeatAISubController storyBeatController = context.ai.GetSubController<StoryBeatAISubController>();
			// Starts the lodge story only when it is the next one queued, which is the same story
			// whose lodge slot state the treasure hunt tutorial cleared.
			if (context.game.storyManager.nextStoryId == typeof(Chap002AdventureLodgeStoryData).Name)
				storyBeatController.StartStory(context, typeof(Chap002AdventureLodgeStoryData).Name);
		}
		#endregion ////////////////////////////////////////// TutorialAISubController. ///////
		// ==================================================================================================================
	}
}
