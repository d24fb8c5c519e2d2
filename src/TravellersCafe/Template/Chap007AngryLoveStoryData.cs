/*
 * Plays one chapter story scene as a coroutine. The constructor gives the base story class a
 * localized title, one star chest of 3100, one gem chest of 10 and a unit data name. TellStory
 * moves the game to the cafe room and waits for the room scroller to stop. It then alternates
 * yielded dialogs between the chef and Nina, with one addressable overlay opened partway through
 * and closed before the chef's reply.
 */
using System.Collections;
using I2.Loc;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using Miraren.Util;
using Miraren;
using UnityEngine;

namespace Miraren.TravellersCafe.Template
{
	public class Chap007AngryLoveStoryData : LogicProjectStoryData
	{
		/// <summary>
		/// Arguments are positional: the unit data name fills the slot the Smoked story leaves
		/// null, and its two trailing nulls must keep their order.
		/// </summary>
		public Chap007AngryLoveStoryData() : base(ScriptLocalization.Story_Chap007_AngryLove.A_Title,
			new[]
			{
				LootData.Chest.ChestStars(3100)
			},
			new[]
			{
				LootData.Chest.ChestGems(10)
			},
			"NinaSpecialUnitData", 
			null,
			null)
		{
		}

		/// <summary>
		/// Each yield suspends the method, so the dialogs and overlay calls happen in the order
		/// written, and the method ends after Nina's last message.
		/// </summary>
		public override IEnumerator TellStory(GameLogicContext context)
		{
			TutorialSubView tutorialView = context.view.GetSubView<TutorialSubView>();
			RoomsSubView roomsSubView = context.view.GetSubView<RoomsSubView>();
			context.game.SetCurRoomId(CoreGameSettings.GetSettings().cafeRoomId);
			// Yields one frame per check while the scroller is moving, so no dialog opens during
			// the scroll to the cafe room; if it is already still, this passes without yielding.
			while ( roomsSubView.roomScroller.isScrolling ) { yield return null; }

			yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_ANGRY, UnitSpeechBubble.Position.LEFT, 
						ScriptLocalization.Story_Chap007_AngryLove.B_ChefHurl,
						ScriptLocalization.Story_Chap007_AngryLove.C_ChefWhere
					)
				));

			yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("NinaSpecialUnitData", UnitSpeechBubble.Position.RIGHT, 
						ScriptLocalization.Story_Chap007_AngryLove.D_NinaDontKnow,
						ScriptLocalization.Story_Chap007_AngryLove.E_NinaStruggling
					)
				));

			yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_ANGRY, UnitSpeechBubble.Position.LEFT, ScriptLocalization.Story_Chap007_AngryLove.F_ChefAccomplice)
				));

			yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("NinaSpecialUnitData", UnitSpeechBubble.Position.RIGHT, 
						ScriptLocalization.Story_Chap007_AngryLove.G_NinaStoleHer,
						ScriptLocalization.Story_Chap007_AngryLove.H_NinaGaveHer
					)
				));
			SkyAssetPrefab overlayPrefab = new SkyAssetPrefab(AssetLoadType.ADDRESSABLE, 
				"cutscenes/chap007/prefabs", "Chap007AngryLove_Overlay"
			);
			// Created and opened just after Nina mentions giving it away, then held for 1.5
			// seconds before her next lines.
			UIOverlay itemOverlay = UIOverlayController.instance.CreateOverlay<UIOverlay>(overlayPrefab, convertTransform: null, pushPop:true, addingVariant:null);

			itemOverlay.Open();
			yield return new WaitForSeconds(1.5f);
			yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("NinaSpecialUnitData", UnitSpeechBubble.Position.RIGHT, 
						ScriptLocalization.Story_Chap007_AngryLove.I_NinaMoist,
						ScriptLocalization.Story_Chap007_AngryLove.J_NinaSoAngry
				)));

			// Closed before the chef speaks, so only Nina's two lines play over the overlay.
			itemOverlay.Close();
			yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.LEFT, ScriptLocalization.Story_Chap007_AngryLove.K_ChefThatsAlessia)
				));

			yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_THINK, UnitSpeechBubble.Position.LEFT, 
						ScriptLocalization.Story_Chap007_AngryLove.K_ChefThatsBelieve,
						ScriptLocalization.Story_Chap007_AngryLove.K_ChefThenWhere
					)
				));

			// Last dialog of the scene; the overlay is already closed, so nothing stays open when
			// the coroutine ends.
			yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("NinaSpecialUnitData", UnitSpeechBubble.Position.RIGHT, 
						ScriptLocalization.Story_Chap007_AngryLove.L_NinaNight,
						ScriptLocalization.Story_Chap007_AngryLove.M_NinaStomps
				)));
		}
	}
}
