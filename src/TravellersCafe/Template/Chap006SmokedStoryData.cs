/*
 * Plays one chapter story scene as a coroutine. The constructor gives the base story class a
 * localized title, one star chest of 2350, one gem chest of 10 and a decor slot data name.
 * TellStory moves the game to the cafe room and waits for the room scroller to stop. It then
 * yields a fixed run of full-figure dialogs between the chef and a fairy, with an addressable
 * overlay opened and closed around the middle lines.
 */
using System.Collections;
using I2.Loc;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;
using Miraren.Util;
using Miraren;
using UnityEngine;

namespace Miraren.TravellersCafe.Template
{
	public class Chap006SmokedStoryData : LogicProjectStoryData
	{
		/// <summary>
		/// Arguments are positional, so the two nulls and the decor slot name must stay in the
		/// order the base constructor expects.
		/// </summary>
		public Chap006SmokedStoryData() : base(ScriptLocalization.Story_Chap006_Smoked.A_Title,
			new[]
			{
				LootData.Chest.ChestStars(2350)
			},
			new[]
			{
				LootData.Chest.ChestGems(10)
			},
			null, 
			"CafeCampfireDecorSlotData", 
			null)
		{
		}

		/// <summary>
		/// Each yield suspends the method, so the room change, overlay calls and dialogs happen
		/// strictly in the order written.
		/// </summary>
		public override IEnumerator TellStory(GameLogicContext context)
		{
			TutorialSubView tutorialView = context.view.GetSubView<TutorialSubView>();
			RoomsSubView roomsSubView = context.view.GetSubView<RoomsSubView>();
			context.game.SetCurRoomId(CoreGameSettings.GetSettings().cafeRoomId);
			// Yields one frame per check while the scroller reports scrolling, so the first dialog
			// waits for the move to the cafe room; if the scroller is already still, no frame
			// passes here.
			while ( roomsSubView.roomScroller.isScrolling ) { yield return null; }

			yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_THINK, UnitSpeechBubble.Position.LEFT, ScriptLocalization.Story_Chap006_Smoked.B_ChefClearName)
				));

			// Dim the screen
			SkyAssetPrefab overlayPrefab = new SkyAssetPrefab(AssetLoadType.ADDRESSABLE, "cutscenes/chap006/prefabs", "Chap006CrimsonPawToken_Overlay");
			// Loaded by addressable folder and name, then opened before the one-second wait so it
			// is already showing when the chef asks what he smells.
			UIOverlay itemOverlay = UIOverlayController.instance.CreateOverlay<UIOverlay>(overlayPrefab, convertTransform: null, pushPop:true, addingVariant:null);

			itemOverlay.Open();
			// Pause of one second between opening the overlay and the next dialog.
			yield return new WaitForSeconds(1.0f);
			yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.LEFT, ScriptLocalization.Story_Chap006_Smoked.C_ChefWhatDoYouSmell)
				));

			// Animate the new Item
			Animator itemAnimator = itemOverlay?.transform.Find("CutsceneItemPopup")?.GetComponent<Animator>();
			// The child lookup by name uses null propagation: if no child named CutsceneItemPopup
			// exists or it has no Animator, the Appear trigger is skipped and the scene goes on.
			if ( itemAnimator != null ) { itemAnimator.SetTrigger("Appear"); }

			yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("YangFairyUnitData", UnitUtil.SPRITE_EMPTY, UnitSpeechBubble.Position.RIGHT, ScriptLocalization.Story_Chap006_Smoked.D_TwinkleBuzzAround)
				));

			// Undim the screen
			itemOverlay.Close();
			
			// The three localized strings go into one message, so they share the chef speaker,
			// default sprite and left bubble.
			yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.LEFT, 
						ScriptLocalization.Story_Chap006_Smoked.E_ChefSmells,
						ScriptLocalization.Story_Chap006_Smoked.F_ChefCafeKetchup,
						ScriptLocalization.Story_Chap006_Smoked.G_ChefMixUp)
				));
			yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("YangFairyUnitData", UnitUtil.FAIRY_SPRITE_YANG, UnitSpeechBubble.Position.RIGHT, ScriptLocalization.Story_Chap006_Smoked.H_TwinkleBuzzProud)
				));

			yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.LEFT, ScriptLocalization.Story_Chap006_Smoked.I_ChefDifference)
				));

			yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_JOY, UnitSpeechBubble.Position.LEFT, ScriptLocalization.Story_Chap006_Smoked.J_ChefAlessiaChoice)
				));

			yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("YangFairyUnitData", UnitUtil.FAIRY_SPRITE_YANG, UnitSpeechBubble.Position.RIGHT, ScriptLocalization.Story_Chap006_Smoked.K_TwinkleBuzzExcitedly)
				));

			// This is the final dialog; the overlay was already closed above, so nothing is left
			// open when the coroutine ends.
			yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.LEFT, 
						ScriptLocalization.Story_Chap006_Smoked.L_ChefExclaim,
						ScriptLocalization.Story_Chap006_Smoked.M_ChefExclaim
					)));
		}
	}
}
