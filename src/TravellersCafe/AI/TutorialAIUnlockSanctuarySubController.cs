/*
 * Scripted "UnlockSanctuary" tutorial that triggers once the sanctuary room is unlocked and the
 * tutorial is not yet complete, and names "None" as the step after it. It locks input, pauses the
 * AI, clears overlays, scrolls to the sanctuary and plays the intro dialog. It then guides taps
 * from the HUD upgrade button into the decor upgrade list and the purchase view, and preselects
 * the hatchery decor. After each guided tap it polls the front overlay until the expected view
 * appears, so progress follows the actual UI. Input is unlocked for the purchase itself, and the
 * pause lock is released only after the purchase view leaves the front.
 */
using System.Collections;
using Miraren;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using UnityEngine;
using Miraren.Analytics;
using I2.Loc;

namespace Miraren.TravellersCafe.AI
{
    public class TutorialAIUnlockSanctuarySubController : TutorialAISubController
    {
        public const string TUTORIAL_ID = "UnlockSanctuary";

        public override bool IsTrigger(GameLogicContext context)
        {
            var coreGameSettings = CoreGameSettings.GetSettings ();
            if (context.game.tutorialManager.IsTutorialComplete(GetTutorialId())) return false;

            if (!context.game.IsRoomUnlocked (coreGameSettings.sanctuaryRoomId))
                return false;

            return true;
        }

        public override string GetTutorialId()
        {
            return TUTORIAL_ID;
        }

        protected override string GetNextTutorialId()
        {
            return "None";
        }

        public override IEnumerator ExecuteTutorial(GameLogicContext context)
        {
            TutorialSubViewController.StartInputLock ();
            context.ai.IncPauseLock (TUTORIAL_ID);

			SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 1, "start");

			var tutorialView = context.view.GetSubView<TutorialSubView>();
            var hudView = context.view.GetSubView<HeadsUpDisplaySubView> ();
            var coreGameSettings = CoreGameSettings.GetSettings ();

            // Clears open overlays so that no earlier overlay sits in front when the later
            // GetFrontOverlay checks run.
            UIOverlayController.instance.ClearOverlays ();

            //Move to Sanctuary
            var roomSubView = context.view.GetSubView<RoomsSubView> ();
            // Changing the room starts the scroller, and the wait below holds the dialog until it
            // stops on the sanctuary.
            context.game.SetCurRoomId (coreGameSettings.sanctuaryRoomId);

            while (roomSubView.roomScroller.isScrolling) yield return null;

            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 2, "scroll_to_sanctuary");

            //Show Dialog
            yield return TutorialSubViewController.FullFigureDialog (context.game, context.view, tutorialView,
                DialogSequence.Create (
                    DialogMessage.Create("GodmotherStaffUnitData", Miraren.TravellersCafe.View.UnitSpeechBubble.Position.RIGHT, ScriptLocalization.Tutorial_UnlockSanctuary.A_GodmotherYawn, ScriptLocalization.Tutorial_UnlockSanctuary.B_GodmotherEverAfter, ScriptLocalization.Tutorial_UnlockSanctuary.C_GodmotherStopped),
                    DialogMessage.Create ("ChefStaffUnitData", Util.UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, Miraren.TravellersCafe.View.UnitSpeechBubble.Position.LEFT, ScriptLocalization.Tutorial_UnlockSanctuary.D_ChefEgg),
                    DialogMessage.Create("GodmotherStaffUnitData", Miraren.TravellersCafe.View.UnitSpeechBubble.Position.RIGHT, ScriptLocalization.Tutorial_UnlockSanctuary.E_GodmotherInspect, ScriptLocalization.Tutorial_UnlockSanctuary.F_GodmotherTrouble, ScriptLocalization.Tutorial_UnlockSanctuary.G_GodmotherIngredients),
                    DialogMessage.Create ("ChefStaffUnitData", Util.UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, Miraren.TravellersCafe.View.UnitSpeechBubble.Position.LEFT, ScriptLocalization.Tutorial_UnlockSanctuary.H_ChefWhatDo),
                    DialogMessage.Create("GodmotherStaffUnitData", Miraren.TravellersCafe.View.UnitSpeechBubble.Position.RIGHT, ScriptLocalization.Tutorial_UnlockSanctuary.I_GodmotherHatch, ScriptLocalization.Tutorial_UnlockSanctuary.J_GodmotherBroken, ScriptLocalization.Tutorial_UnlockSanctuary.K_GodmotherInfluencers)
                ), true);

			SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 3, "intro_dialog");

			//Tap Decor Upgrade button
			yield return TutorialSubViewController.TapWithHand (context.view, tutorialView, () =>
                    {
                        // Passed as a delegate, so the button is read when TapWithHand calls it
                        // rather than now.
                        return hudView.upgradeButton.button;
                    }, new TutorialSubViewController.TapHandOptions(), null);

            // Polls every frame until the player's tap has brought a DecorUpgradeView to the
            // front.
            while (!(UIOverlayController.instance.GetFrontOverlay() is DecorUpgradeView))
                yield return null;

			SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 3, "tapped_decor_upgrade");

			var upgradeView = UIOverlayController.instance.GetFrontOverlay () as DecorUpgradeView;
            // Waits for the upgrade view's scroller to finish initializing before ScrollTo is
            // asked for the slot's cell.
            yield return ((DelayScroller)upgradeView.roomScroller).WaitForInitializeDone ();

            //Tap MenuSlot
            yield return TutorialSubViewController.TapWithHand (context.view, tutorialView, () =>
                {
                    // When ScrollTo returns null, the ?. hands back a null button instead of
                    // throwing.
                    return upgradeView.ScrollTo ("SanctuaryHatchery1DecorSlotData")?.button;
                }, new TutorialSubViewController.TapHandOptions(), null);

            while (!(UIOverlayController.instance.GetFrontOverlay () is DecorPurchaseView))
                yield return null;

			SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 4, "tapped_menu_slot");

			// This cast is only reached after the poll above has seen a DecorPurchaseView in
			// front.
			var purchaseView = UIOverlayController.instance.GetFrontOverlay () as DecorPurchaseView;

            //Scroll to that slot
            purchaseView.ScrollTo ("SanctuaryHatchery1DecorSlotData");
            // Preselects the farm decor for the hatchery slot, so the purchase view opens on that
            // choice.
            purchaseView.SelectDecor ("SanctuaryHatchery1FarmDecorData");

            // One frame passes between the selection and the hint dialog.
            yield return null;

            yield return TutorialSubViewController.FullFigureDialog (context.game, context.view, tutorialView,
                DialogSequence.Create (
                    DialogMessage.Create ("GodmotherStaffUnitData", Miraren.TravellersCafe.View.UnitSpeechBubble.Position.RIGHT, ScriptLocalization.Tutorial_UnlockSanctuary.L_GodmotherHint)
                ), true);
            // Input is unlocked here so the player can complete or leave the purchase on their
            // own.
            TutorialSubViewController.EndInputLock ();

            // Waits until something other than the purchase view is in front, however the player
            // leaves it.
            while (UIOverlayController.instance.GetFrontOverlay () is DecorPurchaseView)
                yield return null;

            // Remaining overlays are cleared before the TUTORIAL_ID pause lock taken at the start
            // is dropped.
            UIOverlayController.instance.ClearOverlays();
            context.ai.DecPauseLock (TUTORIAL_ID);
            TutorialSubViewController.EndInputLock ();
        }
    }
}
