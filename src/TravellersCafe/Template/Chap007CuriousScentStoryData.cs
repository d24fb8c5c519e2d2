/*
 * Plays a scripted story scene as a coroutine. It switches to the café room, waits for the room
 * scroller to stop, then yields a chain of full-figure dialogs, each of which must finish before
 * the next one starts. After the sixth dialog it opens a UI overlay built from a prefab at a
 * custom path. The overlay stays up through a short pause and the final dialog, and is closed as
 * the last step.
 */
using System.Collections;
using System.Collections.Generic;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.Util;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.Template
{
	public class Chap007CuriousScentStoryData : LogicProjectStoryData
	{
		/// <summary>
		/// The base class receives the localized title, a star chest of 2500 and a gem chest of 10
		/// (each in its own one-element array), and a unit data key; what the base class does with
		/// them is decided there.
		/// </summary>
		public Chap007CuriousScentStoryData() : base(I2.Loc.ScriptLocalization.Story_Chap007_CuriousScent.A_Title, new[] { LootData.Chest.ChestStars(2500) }, new[] { LootData.Chest.ChestGems(10) }, "NinaSpecialUnitData")
		{
		}

		public override IEnumerator TellStory(GameLogicContext context)
		{
			TutorialSubView tutorialView = context.view.GetSubView<TutorialSubView>();
			RoomsSubView roomsSubView = context.view.GetSubView<RoomsSubView>();
			// The room switch comes before the wait, so the scroller is already moving toward the
			// café when the loop below checks it.
			context.game.SetCurRoomId(CoreGameSettings.GetSettings().cafeRoomId);
			// The loop yields one frame per check while the scroller animates, so the first dialog
			// does not open over a moving room; if the scroller is already still, no frame passes.
			while (roomsSubView.roomScroller.isScrolling)
			{
				yield return null;
			}

			// Each dialog is yielded, so the coroutine resumes only after FullFigureDialog's
			// enumerator completes, and the order of these blocks is the order the conversation
			// plays.
			yield return TutorialSubViewController.FullFigureDialog(
				context.game,
				context.view,
				tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("NinaSpecialUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[] { I2.Loc.ScriptLocalization.Story_Chap007_CuriousScent.B_NinaHelps})));
			// Unlike the first message, this one passes a sprite constant between the unit key and
			// the bubble position.
			yield return TutorialSubViewController.FullFigureDialog(
				context.game,
				context.view,
				tutorialView,
				DialogSequence.Create(
					DialogMessage.Create(
						"YangFairyUnitData",
                        UnitUtil.FAIRY_SPRITE_YANG,
						UnitSpeechBubble.Position.Left,
						new StringParamLoc[] {I2.Loc.ScriptLocalization.Story_Chap007_CuriousScent.B_TwinkleBuzzes})));
			yield return TutorialSubViewController.FullFigureDialog(
				context.game,
				context.view,
				tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.Right, new StringParamLoc[] { I2.Loc.ScriptLocalization.Story_Chap007_CuriousScent.C_ChefSmokedPaprika })));

			// One message carries three localized lines, so they play inside a single dialog step
			// rather than as three separate FullFigureDialog calls.
			yield return TutorialSubViewController.FullFigureDialog(
				context.game,
				context.view,
				tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_THINK, UnitSpeechBubble.Position.Right,
						new StringParamLoc[]
						{
							I2.Loc.ScriptLocalization.Story_Chap007_CuriousScent.D_ChefNarrows,
							I2.Loc.ScriptLocalization.Story_Chap007_CuriousScent.E_ChefSameSmell,
							I2.Loc.ScriptLocalization.Story_Chap007_CuriousScent.F_ChefCrimsonThief
						})));

			yield return TutorialSubViewController.FullFigureDialog(
				context.game,
				context.view,
				tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("NinaSpecialUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[]
																								{
																									I2.Loc.ScriptLocalization.Story_Chap007_CuriousScent.G_NinaDontKNow
																								})));

			yield return TutorialSubViewController.FullFigureDialog(
				context.game,
				context.view,
				tutorialView,
				DialogSequence.Create(
					DialogMessage.Create(
						"YangFairyUnitData",
                        UnitUtil.FAIRY_SPRITE_YANG,
						UnitSpeechBubble.Position.Right,
						new StringParamLoc[] { I2.Loc.ScriptLocalization.Story_Chap007_CuriousScent.H_TwinkleDives })));

			// The string array gives the folder and the prefab name separately, and the prefab is
			// loaded through AssetLoadType.CustomPath.
			var chefItemUnlock = new SkyAssetPrefab(AssetLoadType.CustomPath, new string[] { "cutscenes/chap007/prefabs", "Chap007NinaTokens_Overlay" });
			UIOverlay itemOverlay = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<UIOverlay>(chefItemUnlock);
			// After the overlay opens, the scene waits 1.25 seconds of scaled game time, so the
			// overlay shows on its own before the chef's lines start.
			itemOverlay.Open();
			yield return new WaitForSeconds(1.25f);

			yield return TutorialSubViewController.FullFigureDialog(
				context.game,
				context.view,
				tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_ANGRY, UnitSpeechBubble.Position.Right, new StringParamLoc[]
																																{
																																	I2.Loc.ScriptLocalization.Story_Chap007_CuriousScent.I_ChefWhySoMany,
																																	I2.Loc.ScriptLocalization.Story_Chap007_CuriousScent.J_ChefWhoAreYou
																																})));
			// The close comes only after the final dialog, so the overlay stays visible behind
			// those last two lines.
			itemOverlay.Close();
		}
	}
}
