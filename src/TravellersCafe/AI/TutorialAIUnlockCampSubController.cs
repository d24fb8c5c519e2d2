/*
 * Runs the camp-unlock tutorial when the camp room is open but its lodge slot has no player decors
 * unlocked yet. Triggering is therefore the reverse of the treasure hunt tutorial's decor check.
 * The coroutine locks input and pauses the AI, clears open overlays, and scrolls to the camp. It
 * then plays three dialog sequences, highlighting the lodge slot during the middle one, and
 * releases both locks. It asks the player for no taps; it only presents the camp.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Miraren.Analytics;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using Miraren.Util;
using I2.Loc;

namespace Miraren.TravellersCafe.AI
{
	public class TutorialAIUnlockCampSubController : TutorialAISubController
	{
		// ==================================================================================================================
		#region consts. ==================================================================================================
		public const string TUTORIAL_ID = "UnlockCamp";
		#endregion ////////////////////////////////////////////////////////// consts. ///////
		// ==================================================================================================================

		// ==================================================================================================================
		#region TutorialAISubController. =================================================================================
		public override bool IsTrigger(GameLogicContext context)
		{
			CoreGameSettings settings = CoreGameSettings.GetSettings();
			if (context.game.tutorialManager.IsTutorialComplete(GetTutorialId()))
				return false;
			// Without an unlocked camp room there is no camp to scroll to, so the tutorial waits.
			if (context.game.IsRoomUnlocked(settings.campRoomId) == false)
				return false;
            // Any unlocked player decor in the lodge means the camp is already in use; returning
            // false then leaves the treasure hunt tutorial's trigger as the one that can match.
            if (context.game.GetDecorSlot(settings.campLodgeDecorSlotId).CountNumPlayerDecorsUnlocked() > 0)
                return false;
			return true;
		}

		public override string GetTutorialId()
		{
			return TUTORIAL_ID;
		}

		protected override string GetNextTutorialId()
		{
			// Names the tutorial that follows this one by id.
			return "ShowTent";
		}

		public override IEnumerator ExecuteTutorial(GameLogicContext context)
		{
			// Locks are taken before anything moves and are released only after the last dialog,
			// so taps cannot interrupt the scroll or the dialogs.
			TutorialSubViewController.StartInputLock();
			context.ai.IncPauseLock(TUTORIAL_ID);
			SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 1, "start");

			TutorialSubView tutorialView = context.view.GetSubView<TutorialSubView>();
			HeadsUpDisplaySubView hudView = context.view.GetSubView<HeadsUpDisplaySubView>();
            CoreGameSettings coreGameSettings = CoreGameSettings.GetSettings();

			// Clears overlays first so no open screen covers the camp while it is shown.
			MonoBehaviourSingleton<UIOverlayController>.instance.ClearOverlays();
			RoomsSubView roomsSubView = context.view.GetSubView<RoomsSubView>();
			context.game.SetCurRoomId(CoreGameSettings.GetSettings().campRoomId);
			// Polls once per frame until the room scroller settles on the camp, so the highlight
			// below is placed on a view that is already in position.
			while (roomsSubView.roomScroller.isScrolling == true)
				yield return null;
			SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 2, "scroll_to_camp");

            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, DialogSequence.Create(
                DialogMessage.Create(typeof(ChefStaffUnitData).Name, Util.UnitUtil.STAFF_SPRITE_CHEF_THINK, UnitSpeechBubble.Position.Right,
                    ScriptLocalization.Tutorial_UnlockCamp.A_ChefWhereAreU
                ),
                DialogMessage.Create(typeof(IcebreakerStaffUnitData).Name, UnitSpeechBubble.Position.Left,
                    ScriptLocalization.Tutorial_UnlockCamp.B_IceBreakerQuestion
                ),
                DialogMessage.Create(typeof(ChefStaffUnitData).Name, Util.UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.Right,
                    ScriptLocalization.Tutorial_UnlockCamp.C_ChefAlarm
                )
            ), true);
			SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 3, "intro_dialog");

            // The lodge view may be absent, so both the highlight and its removal are guarded by
            // the same null check. This keeps StopHighlight from being called without a highlight
            // having been started.
            DecorView lodgeSlotView = context.view.GetDecorSlotView(coreGameSettings.campLodgeDecorSlotId);
            if (lodgeSlotView != null)
            {
                TutorialSubViewController.DisplayHighlight(tutorialView, lodgeSlotView.transform);
            }

            // This dialog is the only one shown while the lodge is highlighted, since the
            // highlight is stopped right after it ends.
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, DialogSequence.Create(
				DialogMessage.Create(typeof(IcebreakerStaffUnitData).Name, UnitSpeechBubble.Position.Left,
                    ScriptLocalization.Tutorial_UnlockCamp.D_IceBreakerShowOff,
                    ScriptLocalization.Tutorial_UnlockCamp.E_IceBreakerFort
                )
			), true);

            if (lodgeSlotView != null)
            {
                TutorialSubViewController.StopHighlight(tutorialView);
            }

            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, DialogSequence.Create(
                DialogMessage.Create(typeof(ChefStaffUnitData).Name, Util.UnitUtil.STAFF_SPRITE_CHEF_THINK, UnitSpeechBubble.Position.Right,
                    ScriptLocalization.Tutorial_UnlockCamp.F_ChefDisbelief,
                    ScriptLocalization.Tutorial_UnlockCamp.G_ChefDoSomething
                )
            ), true);

			// Releases the locks in reverse order of how they were taken at the start.
			context.ai.DecPauseLock(TUTORIAL_ID);
			TutorialSubViewController.EndInputLock();
		}
		#endregion ////////////////////////////////////////// TutorialAISubController. ///////
		// ==================================================================================================================
	}
}
