/*
 * Plays a story scene as a coroutine made only of dialog. It moves the view to the café room and
 * waits for the room scroller to finish. It then yields seven full-figure dialogs in a fixed
 * order, and each one must end before the next begins. No overlay or timed pause is used, so the
 * scene's length depends only on how the dialogs are advanced.
 */
using System.Collections;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.Util;

namespace Miraren.TravellersCafe.Template
{
	public class Chap007MotherApprovesStoryData : LogicProjectStoryData
	{
		/// <summary>
		/// The base class gets the title, a 2650-star chest and a 10-gem chest (each in a
		/// single-element array), and the Silvertail unit key.
		/// </summary>
		public Chap007MotherApprovesStoryData() : base(I2.Loc.ScriptLocalization.Story_Chap007_TheApproval.A_Title, new[] { LootData.Chest.ChestStars(2650) }, new[] { LootData.Chest.ChestGems(10) }, "SilvertailSpecialUnitData")
		{
		}

		public override IEnumerator TellStory(GameLogicContext context)
		{
			TutorialSubView tutorialView = context.view.GetSubView<TutorialSubView>();
			RoomsSubView roomsSubView = context.view.GetSubView<RoomsSubView>();
			// The room is set before the wait loop, so the loop holds the dialogs back until any
			// scroll toward the café has finished.
			context.game.SetCurRoomId(CoreGameSettings.GetSettings().cafeRoomId);
			// The loop yields one frame per check; if the scroller is not moving, it is skipped
			// without yielding.
			while (roomsSubView.roomScroller.isScrolling)
			{
				yield return null;
			}

			// A message can hold several localized lines, shown within one dialog step; here two
			// are given.
			yield return TutorialSubViewController.FullFigureDialog(
				context.game,
				context.view,
				tutorialView,
                DialogSequence.Create(
					DialogMessage.Create("SilvertailSpecialUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[] { I2.Loc.ScriptLocalization.Story_Chap007_TheApproval.B_SilvertailTskTsk, I2.Loc.ScriptLocalization.Story_Chap007_TheApproval.C_SilvertailFoundYet })));
		
			yield return TutorialSubViewController.FullFigureDialog(
				context.game,
				context.view,
				tutorialView,
                DialogSequence.Create(
					DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.Right, new StringParamLoc[] { I2.Loc.ScriptLocalization.Story_Chap007_TheApproval.D_ChefDoingEverything })));

			yield return TutorialSubViewController.FullFigureDialog(
				context.game,
				context.view,
				tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("RichmondSpecialUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[] { I2.Loc.ScriptLocalization.Story_Chap007_TheApproval.E_RichmondPleasure, I2.Loc.ScriptLocalization.Story_Chap007_TheApproval.F_RichmondBows})));

            // The bubble sides change from message to message: Silvertail speaks on the left here
            // and on the right in this message and the last one, so the side is set for each call
            // and not fixed per unit.
            yield return TutorialSubViewController.FullFigureDialog(
				context.game,
				context.view,
				tutorialView,
				DialogSequence.Create(DialogMessage.Create(
				"SilvertailSpecialUnitData", 
				UnitSpeechBubble.Position.Right, 
				new StringParamLoc[] { I2.Loc.ScriptLocalization.Story_Chap007_TheApproval.G_SilvertailPrized, I2.Loc.ScriptLocalization.Story_Chap007_TheApproval.H_SilvertailMichelle })));

			// The chef messages pass an explicit sprite constant, which differs between the two
			// chef lines in this scene.
			yield return TutorialSubViewController.FullFigureDialog(
				context.game,
				context.view,
				tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_JOY, UnitSpeechBubble.Position.Left, new StringParamLoc[] { I2.Loc.ScriptLocalization.Story_Chap007_TheApproval.I_ChefKnowEachOther})));

			yield return TutorialSubViewController.FullFigureDialog(
				context.game,
				context.view,
				tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("RichmondSpecialUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[] {I2.Loc.ScriptLocalization.Story_Chap007_TheApproval.J_RichmondHead })));


			// This last dialog ends the coroutine, and with it the scene.
			yield return TutorialSubViewController.FullFigureDialog(
				context.game,
				context.view,
				tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("SilvertailSpecialUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[] { I2.Loc.ScriptLocalization.Story_Chap007_TheApproval.K_SilvertailPats, I2.Loc.ScriptLocalization.Story_Chap007_TheApproval.L_SilvertailIfOnly })));
		}
	}
}
