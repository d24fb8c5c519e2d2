/*
 * Plays a scripted story scene as a coroutine in the café room. It first waits for the room
 * scroller to settle, then runs five sequential full-figure dialogs. Next it opens a prefab
 * overlay and shows one dialog while the overlay is up. A timer guarantees that the overlay stays
 * open for a minimum time, no matter how fast that dialog is dismissed. Three more dialogs follow
 * after the overlay closes.
 */
using System.Collections;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using Miraren.Util;
using UnityEngine;

namespace Miraren.TravellersCafe.Template
{
	public class Chap007HighTeaStoryData : LogicProjectStoryData
	{
		/// <summary>
		/// The base call follows the same pattern as the other story data classes, here with a
		/// 2950-star chest, a 10-gem chest and the Richmond unit key.
		/// </summary>
		public Chap007HighTeaStoryData() : base(I2.Loc.ScriptLocalization.Story_Chap007_HighTea.A_Title, new[] { LootData.Chest.ChestStars(2950) }, new[] { LootData.Chest.ChestGems(10) }, "RichmondSpecialUnitData")
		{
		}

		public override IEnumerator TellStory(GameLogicContext context)
		{
			TutorialSubView tutorialView = context.view.GetSubView<TutorialSubView>();
			RoomsSubView roomsSubView = context.view.GetSubView<RoomsSubView>();
			// The room is set before the scroll wait, so the loop below covers the scroll this
			// call starts.
			context.game.SetCurRoomId(CoreGameSettings.GetSettings().cafeRoomId);
			// The loop polls once per frame; the dialogs only begin once scrolling has stopped.
			while (roomsSubView.roomScroller.isScrolling)
			{
				yield return null;
			}

			// Every dialog is yielded, so each one must complete before the next one is created.
			yield return TutorialSubViewController.FullFigureDialog(
				context.game,
				context.view,
				tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("RichmondSpecialUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[] { I2.Loc.ScriptLocalization.Story_Chap007_HighTea.B_RichmondLettuceWrap })));

			yield return TutorialSubViewController.FullFigureDialog(
                context.game,
                context.view,
                tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("SilvertailSpecialUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[] { I2.Loc.ScriptLocalization.Story_Chap007_HighTea.C_SilvertailAgrees })));

			yield return TutorialSubViewController.FullFigureDialog(
				context.game,
				context.view,
				tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("RichmondSpecialUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[] { I2.Loc.ScriptLocalization.Story_Chap007_HighTea.D_RichmondInspired })));

			yield return TutorialSubViewController.FullFigureDialog(
				context.game,
				context.view,
				tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("SilvertailSpecialUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[] { I2.Loc.ScriptLocalization.Story_Chap007_HighTea.E_SilvertailFinePair })));

			yield return TutorialSubViewController.FullFigureDialog(
				context.game,
				context.view,
				tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("RichmondSpecialUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[] { I2.Loc.ScriptLocalization.Story_Chap007_HighTea.F_RichmondTalented })));


			// The overlay prefab is addressed by a folder and a prefab name and loaded through
			// AssetLoadType.CustomPath.
			var itemUnlock = new SkyAssetPrefab(AssetLoadType.CustomPath, new string[] { "cutscenes/chap007/prefabs", "Chap007SilvertailRichmondTea_Overlay" });
			UIOverlay itemOverlay = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<UIOverlay>(itemUnlock);
			itemOverlay.Open();
			// There is a half-second scaled-time pause before startTime is taken, so that pause
			// does not count toward the minimum below.
			yield return new WaitForSeconds(0.5f);
			// The time is recorded before the dialog, so the dialog's own duration counts toward
			// the 1.5-second minimum checked below.
			var startTime = Time.time;

			    yield return TutorialSubViewController.FullFigureDialog(
				context.game,
				context.view,
				tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("SilvertailSpecialUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[] { I2.Loc.ScriptLocalization.Story_Chap007_HighTea.G_SilvertailFineSmile })));

			// The overlay is closed only once at least 1.5 seconds have passed since startTime.
			// For example, if the dialog ends after 0.4 seconds, this loop waits about 1.1 more;
			// if it took 3 seconds, the loop exits at once. Counting the earlier pause, the
			// overlay stays open at least 2 seconds in all.
			while ((Time.time - startTime) < 1.5f)
			{
				yield return null;
			}
			itemOverlay.Close();

			// Two localized lines go into one message, so they play within a single dialog step.
			yield return TutorialSubViewController.FullFigureDialog(
				context.game,
				context.view,
				tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("RichmondSpecialUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[] { I2.Loc.ScriptLocalization.Story_Chap007_HighTea.H_RichmondTalentsFrom, I2.Loc.ScriptLocalization.Story_Chap007_HighTea.I_RichmondDaddyAgree })));

			// This message passes an explicit sprite constant in addition to the unit key.
			yield return TutorialSubViewController.FullFigureDialog(
				context.game,
				context.view,
				tutorialView,
				DialogSequence.Create(
					DialogMessage.Create(
						"YangFairyUnitData",
                        UnitUtil.FAIRY_SPRITE_YANG,
						UnitSpeechBubble.Position.Left,
						new StringParamLoc[] { I2.Loc.ScriptLocalization.Story_Chap007_HighTea.K_TwinkleBuzzes })));

			// The scene ends on this dialog with no cleanup after it, since nothing else was
			// opened after the overlay closed.
			yield return TutorialSubViewController.FullFigureDialog(
				context.game,
				context.view,
				tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_THINK, UnitSpeechBubble.Position.Left, new StringParamLoc[] { I2.Loc.ScriptLocalization.Story_Chap007_HighTea.L_ChefWhispers })));
		}
	}
}
