/*
 * Runs the "FirstCandy" tutorial. IsTrigger lets it start only once the tutorial is not yet
 * complete, the sanctuary room is unlocked, and the first sanctuary maker slot holds an unlocked
 * player decor in a craft state. ExecuteTutorial is a coroutine that locks input and pauses the AI
 * under this tutorial's id, then steers the player through dialogs and guided taps on the candy
 * overlay, the speed-up dialog, the upgrade button and the decor purchase view. Between taps it
 * spins frame by frame until the expected overlay is at the front. It logs analytics steps 1 to 4,
 * releases its locks, clears overlays and starts a story chapter.
 */
using UnityEngine;
using Miraren.Util;
using Miraren.UI.MetaUI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Chest = LootData.Chest;
using Text_FirstCandy = I2.Loc.ScriptLocalization.Tutorial_FirstCandy;

namespace Miraren.TravellersCafe.AI
{
    public class TutorialAIFirstCandySubController : TutorialAISubController
	{
		public const string TUTORIAL_ID = "FirstCandy";


		public override string GetTutorialId()
		{
			return TUTORIAL_ID;
		}

		protected override string GetNextTutorialId()
		{
			// Returns the literal string "None" as the next tutorial id, not null.
			return "None";
		}

		public override bool IsTrigger(GameLogicContext context)
		{
			CoreGameSettings coreGameSettings = CoreGameSettings.GetSettings();
			// Completion is checked first, so a finished tutorial never triggers again whatever
			// the room and slot state.
			if (context.game.tutorialManager.IsTutorialComplete(GetTutorialId()))
			{
				return false;
			}

			if (!context.game.IsRoomUnlocked(coreGameSettings.sanctuaryRoomId))
			{
				return false;
			}

			DecorSlot candyDecorSlot = context.game.GetDecorSlot(coreGameSettings.sanctuaryMaker1DecorSlotId);
			// Both conditions must hold: a slot with an unlocked decor whose state is anything
			// other than DecorSlotStateCraft returns false.
			if (candyDecorSlot.IsHasPlayerDecorUnlocked() && candyDecorSlot.decorSlotState is DecorSlotStateCraft)
			{
				return true;
			}

			return false;
		}

		public override System.Collections.IEnumerator ExecuteTutorial(GameLogicContext context)
		{
			const int Step1FirstCandy = 1;
			SkyAnalytics.LogTutorialStep(TUTORIAL_ID, Step1FirstCandy, "start");

			TutorialSubView tutorialView = context.view.GetSubView<TutorialSubView>();
			HeadsUpDisplaySubView hudView = context.view.GetSubView<HeadsUpDisplaySubView>();
			CoreGameSettings coreGameSettings = CoreGameSettings.GetSettings();

			// Input lock and pause lock are taken before any view change; the pause lock is
			// released with the same TUTORIAL_ID near the end.
			TutorialSubViewController.StartInputLock();
			context.ai.IncPauseLock(TUTORIAL_ID);

			// Move to Sanctuary Room
			RoomsSubView roomsSubView = context.view.GetSubView<RoomsSubView>();
			context.game.SetCurRoomId(coreGameSettings.sanctuaryRoomId);
			// Waits until the room scroller stops moving so the dialog and taps line up with the
			// sanctuary room.
			while (roomsSubView.roomScroller.isScrolling)
			{
				yield return null;
			}

			SanctuaryAISubController sanctuaryAISubController = context.ai.GetSubController<SanctuaryAISubController>();
			//Have to manually call sanctuary subcontroller so we can assign valid decors to the decorslot
			sanctuaryAISubController.OnUpdate(Time.deltaTime);

            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, DialogSequence.Create(
				DialogMessage.Create(
					"ChefStaffUnitData",
					UnitUtil.STAFF_SPRITE_CHEF_DEFAULT,
					UnitSpeechBubble.Position.PosBottomLeft,
					Text_FirstCandy.A_ChefHeave),
				DialogMessage.Create(
					"GodmotherStaffUnitData",
					UnitSpeechBubble.Position.PosBottomRight,
					Text_FirstCandy.B_GodmotherMamaMia,
					Text_FirstCandy.C_GodmotherDance,
					Text_FirstCandy.D_GodmotherHansel,
					Text_FirstCandy.E_GodmotherThanks,
					Text_FirstCandy.F_GodmotherHookUp),
				DialogMessage.Create(
					"ChefStaffUnitData",
					UnitUtil.STAFF_SPRITE_CHEF_ANGRY,
					UnitSpeechBubble.Position.PosBottomLeft,
					Text_FirstCandy.G_ChefNoThanks),
				DialogMessage.Create(
					"GodmotherStaffUnitData",
					UnitSpeechBubble.Position.PosBottomRight,
					Text_FirstCandy.H_GodmotherHotStuff,
					Text_FirstCandy.I_GodmotherMachine)
				), true);

            // The slot is looked up again after the dialog and passed to TutorialClearSlots before
            // the player is guided to tap its machine.
            DecorSlot candyDecorSlot = context.game.GetDecorSlot(coreGameSettings.sanctuaryMaker1DecorSlotId);
			sanctuaryAISubController.TutorialClearSlots(context, candyDecorSlot);

			// Tap Decor Machine
			DecorView candyDecorView = context.view.GetDecorSlotView(coreGameSettings.sanctuaryMaker1DecorSlotId);
			// The target is given as a lambda, so the selectable object is read when the lambda is
			// invoked rather than now.
			yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, () => candyDecorView.selectableObj, new TutorialSubViewController.TapHandOptions()
			{
				offset = new Vector2(0.3f, 0.75f)
			});

			// Verify the candy overlay is loaded.
			while (!(UIOverlayController.instance.GetFrontOverlay() is CandyItemMenuOverlay))
			{
				// While waiting for the candy overlay, the sanctuary sub-controller keeps being
				// ticked each frame.
				sanctuaryAISubController.OnUpdate(Time.deltaTime);
				yield return null;
			}
			// Add required compnents to satisfy the tutorial
			string itemId = "RingCandyItemData";
			CraftItemData candyItemData = ItemData.GetItemById(itemId) as CraftItemData;
			// Grants only the shortfall of each ingredient: a cost whose dropCount rounds to 3
			// with 1 owned grants a copy of that chest with count 2; with 4 owned, nothing is
			// granted.
			foreach (Chest chest in candyItemData.cost)
			{
				int ownCount = context.game.GetBarnItemCount(chest.dropType);
				if (ownCount < chest.dropCount.RoundToInt())
				{
					Chest diffChest = new Chest(chest);
					diffChest.dropCount = chest.dropCount.RoundToInt() - ownCount;
					context.game.GrantLoot(diffChest);
				}
			}

			// The loop above ended with a CandyItemMenuOverlay at the front, so this cast reads
			// that same overlay.
			CandyItemMenuOverlay candyItemOverlay = UIOverlayController.instance.GetFrontOverlay() as CandyItemMenuOverlay;

			// Verify you have the right candy selected.
			yield return candyItemOverlay.scroller.WaitForInitializeDone();
			// The scroller must finish initializing before the selection is compared; the extra
			// tap only happens when a different item is selected.
			if (candyItemOverlay.SelectedItemId != itemId)
			{
				yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, () => candyItemOverlay.scroller.ScrollTo(itemId)?.button);
			}

			// Tap the Make Candy Button
			yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, () => candyItemOverlay.craftButton, 
				new TutorialSubViewController.TapHandOptions()
				{
					delayTime = 1.0f
                });

			// Add requirements for Shortening the candy.
			context.game.GrantLoot(Chest.ChestAdSkipTix(1));
			// Any count of zero or below is raised to 1 in the cache, so the speed-up action can
			// be offered.
			if(context.game.GetSanctuaryAdsSpeedUpCount() <= 0)
			{
				context.game.SetCachedSanctuaryAdsSpeedUpCount(1);
			}

			// Tap the shorten counter.
			yield return TutorialSubViewController.TapWithHandAndSpeechBubble(context.view, tutorialView, 
				() => candyItemOverlay.slotViews[0].itemButton, FloatMessage.ToMessage(Text_FirstCandy.J_GuideSpeedUp),
				new TutorialSubViewController.TapHandOptions()
                {
					pointerDir = TutorialPointer.PointOrientation.DOWN,
					delayTime = 0.5f
                }, new TutorialSubViewController.SpeechBubbleOptions()
                {
					followOffset = new Vector2(0, -2f),
					arrowDir = UI.MetaUI.SpeechBubble.PointerDirection.DOWN,
				});

			// Watch Rewarded Video
			while (!(UIOverlayController.instance.GetFrontOverlay() is SpeedUpActionDialog))
			{
				// Waits for the speed-up dialog opened by tapping the slot's item button.
				yield return null;
			}
			SpeedUpActionDialog speedUpDialog = UIOverlayController.instance.GetFrontOverlay() as SpeedUpActionDialog;
			// Guides the tap on the watch-ads button.
			yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, () => speedUpDialog.watchAdsButton,
				new TutorialSubViewController.TapHandOptions()
				{
					delayTime = 0.5f
				});

			// Wait For video to complete
			while (!(UIOverlayController.instance.GetFrontOverlay() is CandyItemMenuOverlay))
			{
				// Returns to the flow once the candy overlay is back at the front, i.e. after the
				// speed-up dialog is gone.
				yield return null;
			}

			// Tap Collect
			yield return TutorialSubViewController.TapWithHandAndSpeechBubble(context.view, tutorialView, 
				() => candyItemOverlay.slotViews[0].collectButton, FloatMessage.ToMessage(Text_FirstCandy.K_GuideDone),
				new TutorialSubViewController.TapHandOptions()
				{
					offset = new Vector2(0, 0.3f),
					pointerDir = TutorialPointer.PointOrientation.DOWN,
					delayTime = 0.5f
				}, new TutorialSubViewController.SpeechBubbleOptions()
				{
					followOffset = new Vector2(0, -1f),
					arrowDir = UI.MetaUI.SpeechBubble.PointerDirection.DOWN,
				});

			// Close Candy Overlay
			candyItemOverlay = UIOverlayController.instance.GetFrontOverlay() as CandyItemMenuOverlay;
			// The front overlay is read again rather than reusing the earlier reference.
			candyItemOverlay.Close();

			yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, DialogSequence.Create(
				DialogMessage.Create(
					"GodmotherStaffUnitData",
					UnitSpeechBubble.Position.PosBottomRight,
					Text_FirstCandy.L_GodmotherChocolate)), true);

			const int Step2FirstCandy = 2;
			// Step 2 is logged after the chocolate dialog and before the upgrade button tap.
			SkyAnalytics.LogTutorialStep(TUTORIAL_ID, Step2FirstCandy, "icebreaker_dialog");

			// Tap the Icebreaker Button
			yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, () => hudView.upgradeButton.button);
			// After the HUD upgrade button tap, waits for the decor upgrade view to open.
			while (!(UIOverlayController.instance.GetFrontOverlay() is DecorUpgradeView))
			{
				yield return null;
			}

			const int Step3FirstCandy = 3;
			SkyAnalytics.LogTutorialStep(TUTORIAL_ID, Step3FirstCandy, "tapped_decor_upgrade");

			DecorUpgradeView upgradeView = UIOverlayController.instance.GetFrontOverlay() as DecorUpgradeView;
			// Its room scroller must finish initializing before ScrollTo is used on it.
			yield return upgradeView.roomScroller.WaitForInitializeDone();
			
			// Tap the Decor Slot
			yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, () => upgradeView.ScrollTo("SanctuaryMaker2DecorSlotData")?.button);
			// The tap on the slot entry is expected to open the decor purchase view.
			while (!(UIOverlayController.instance.GetFrontOverlay() is DecorPurchaseView))
			{
				yield return null;
			}

			const int Step4FirstCandy = 4;
			SkyAnalytics.LogTutorialStep(TUTORIAL_ID, Step4FirstCandy, "tapped_menu_slot");

			// Pick Farm
			DecorPurchaseView decorPurchaseView = UIOverlayController.instance.GetFrontOverlay() as DecorPurchaseView;
			// The farm decor is scrolled to and selected in code, not by a guided tap.
			decorPurchaseView.ScrollTo("SanctuaryMaker2DecorSlotData");
			decorPurchaseView.SelectDecor("SanctuaryMaker2FarmDecorData");

			// One frame passes between the selection and the dialog.
			yield return null;
			yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, DialogSequence.Create(
				DialogMessage.Create(
					"GodmotherStaffUnitData",
					UnitSpeechBubble.Position.PosBottomRight,
					Text_FirstCandy.M_GodmotherBuild)), true);
			
			// Input is released before waiting, so the player can act in the purchase view
			// unaided.
			TutorialSubViewController.EndInputLock();
			// The tutorial blocks until the purchase view leaves the front.
			while (UIOverlayController.instance.GetFrontOverlay() is DecorPurchaseView)
			{
				yield return null;
			}

			// Overlays are cleared before the AI pause lock taken at the start is released.
			UIOverlayController.instance.ClearOverlays();
			context.ai.DecPauseLock(TUTORIAL_ID);
			TutorialSubViewController.EndInputLock();

			StoryBeatAISubController storyBeatAISubController = context.ai.GetSubController<StoryBeatAISubController>();
			// The story is started by the type name of Chap004SweetAllureStoryData, used as the
			// story id.
			StoryBeatAISubControllerExtension.StartStory(context, storyBeatAISubController, typeof(Chap004SweetAllureStoryData).Name);
		}
	}
}
