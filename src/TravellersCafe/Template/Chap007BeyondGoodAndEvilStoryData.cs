/*
 * Plays one chapter story scene as a coroutine. The constructor gives the base story class a
 * localized title, one star chest of 2800, one gem chest of 10 and a unit data name. TellStory
 * waits for the room move to the cafe. It then shows two addressable overlays in turn, each opened
 * before and closed after a block of chef and Nina dialogs.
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
	public class Chap007BeyondGoodAndEvilStoryData : LogicProjectStoryData
	{
		/// <summary>
		/// Same positional layout as the AngryLove story: a unit data name, then two nulls.
		/// </summary>
		public Chap007BeyondGoodAndEvilStoryData() : base(ScriptLocalization.Story_Chap007_CuriousScent.A_Title,
			new[]
			{
				LootData.Chest.ChestStars(2800)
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

		public override IEnumerator TellStory(GameLogicContext context)
		{
			TutorialSubView tutorialView = context.view.GetSubView<TutorialSubView>();
			RoomsSubView roomsSubView = context.view.GetSubView<RoomsSubView>();
			context.game.SetCurRoomId(CoreGameSettings.GetSettings().cafeRoomId);
			// Yields one frame per check until the scroller stops, so the first overlay does not
			// open mid-scroll; if it is already still, no frame passes.
			while ( roomsSubView.roomScroller.isScrolling ) { yield return null; }

			
			SkyAssetPrefab overlayPrefab = new SkyAssetPrefab(AssetLoadType.ADDRESSABLE, 
				"cutscenes/chap007/prefabs", "Chap007NinaTokensAgain_Overlay"
			);
			UIOverlay itemOverlay = UIOverlayController.instance.CreateOverlay<UIOverlay>(overlayPrefab, convertTransform: null, pushPop:true, addingVariant:null);

			// Opened with no wait, so the chef's first line appears together with this overlay.
			itemOverlay.Open();
			yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_THINK, UnitSpeechBubble.Position.LEFT, ScriptLocalization.Story_Chap007_BeyondGoodAndEvil.B_ChefWhySoMany)
				));
			yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_ANGRY, UnitSpeechBubble.Position.LEFT, ScriptLocalization.Story_Chap007_BeyondGoodAndEvil.C_ChefAccuse)
				));
			// Closed after the chef's accusation, so Nina answers without it on screen.
			itemOverlay.Close();
			yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("NinaSpecialUnitData", UnitSpeechBubble.Position.RIGHT, 
						ScriptLocalization.Story_Chap007_BeyondGoodAndEvil.D_NinaHesitates,
						ScriptLocalization.Story_Chap007_BeyondGoodAndEvil.E_NinaSlumps
					)
				));

			yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_ANGRY, UnitSpeechBubble.Position.LEFT, ScriptLocalization.Story_Chap007_BeyondGoodAndEvil.F_ChefKidnap)
				));
			yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("NinaSpecialUnitData", UnitSpeechBubble.Position.RIGHT, ScriptLocalization.Story_Chap007_BeyondGoodAndEvil.G_NinaSwear)
				));

			SkyAssetPrefab newOverlayPrefab = new SkyAssetPrefab(AssetLoadType.ADDRESSABLE, 
				"cutscenes/chap007/prefabs", "Chap007NinaThief_Overlay"
			);
			// A second overlay from the same folder, created only after Nina swears.
			UIOverlay photoOverlay = UIOverlayController.instance.CreateOverlay<UIOverlay>(newOverlayPrefab, convertTransform: null, pushPop:true, addingVariant:null);

			photoOverlay.Open();
			// Half-second pause between opening this overlay and Nina's explanation.
			yield return new WaitForSeconds(0.5f);
			
			yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
				DialogSequence.Create(
					DialogMessage.Create("NinaSpecialUnitData", UnitSpeechBubble.Position.RIGHT, 
						ScriptLocalization.Story_Chap007_BeyondGoodAndEvil.H_NinaRichToPoor,
						ScriptLocalization.Story_Chap007_BeyondGoodAndEvil.I_NinaNothingBad
				)));
			// Runs only after Nina's final dialog, so this overlay stays up through her last two
			// lines and is closed as the coroutine ends.
			photoOverlay.Close();
		}
	}
}
