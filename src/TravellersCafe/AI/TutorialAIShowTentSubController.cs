/*
 * Introduces the second camp tent slot. With the AI paused and input locked, it moves to the camp
 * room, clears overlays, hand-guides taps on the HUD upgrade button and the tent slot cell,
 * selects the starter tent decor and shows a chef dialog. Input is then unlocked so the player can
 * act on the purchase view. The coroutine waits until that view leaves the front, then clears
 * overlays and releases the AI pause.
 */
using System;
using System.Collections;
using I2.Loc;
using Miraren.Analytics;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using Miraren.Util;

namespace Miraren.TravellersCafe.AI {
    public class TutorialAIShowTentSubController : TutorialAISubController {
        public const string TUTORIAL_ID = "ShowTent";

        public override string GetTutorialId() {
            return TUTORIAL_ID;
        }

        protected override string GetNextTutorialId () {
            return "None";
        }

        public override IEnumerator ExecuteTutorial(GameLogicContext context) {
            TutorialSubViewController.StartInputLock();
            context.ai.IncPauseLock(TUTORIAL_ID);

            RoomsSubView roomsSubView = context.view.GetSubView<RoomsSubView>();

            context.game.SetCurRoomId(CoreGameSettings.GetSettings().campRoomId);

            // Waits for the room scroll started by SetCurRoomId to settle before clearing overlays
            // and pointing at the HUD.
            while (roomsSubView.roomScroller.isScrolling) {
                yield return null;
            }

            UIOverlayController.instance.ClearOverlays();
            TutorialSubView tutorialView = context.view.GetSubView<TutorialSubView>();
            HeadsUpDisplaySubView hudView = context.view.GetSubView<HeadsUpDisplaySubView>();

            Func<UnityEngine.MonoBehaviour> buttonFunc = () => {
                return hudView.upgradeButton.button;
            };

            yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, buttonFunc);

            while (!(UIOverlayController.instance.GetFrontOverlay() is DecorUpgradeView)) {
                yield return null;
            }

            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 3, "tapped_decor_upgrade");

            DecorUpgradeView upgradeView = UIOverlayController.instance.GetFrontOverlay() as DecorUpgradeView;
            yield return upgradeView.roomScroller.WaitForInitializeDone();

            // Scrolls to the tent slot cell on every call and yields its button, or null while no
            // cell is returned.
            Func<UnityEngine.MonoBehaviour> decorBtn = () => {
                DecorUpgradeCellView decorView = upgradeView.ScrollTo("CampTent2DecorSlotData");
                return decorView?.button;
            };

            yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, decorBtn);
            while (!(UIOverlayController.instance.GetFrontOverlay() is DecorPurchaseView)) {
                yield return null;
            }

            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 4, "tapped_menu_slot");

            DecorPurchaseView purchaseView = UIOverlayController.instance.GetFrontOverlay() as DecorPurchaseView;
            purchaseView.ScrollTo("CampTent2DecorSlotData");
            purchaseView.SelectDecor("CampTent2StarterDecorData");

            // One frame passes after selecting the starter tent before the chef dialog opens.
            yield return null;
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, 
                DialogSequence.Create(
                    DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, 
                        UnitSpeechBubble.Position.Right, ScriptLocalization.Tutorial_ShowTent.A_ChefMinHelp)),
                    true);

            // Input is unlocked here, before the pause lock is released, so the player can use the
            // purchase view while the AI stays paused.
            TutorialSubViewController.EndInputLock();
            // Ends only when the purchase view is no longer the front overlay, whichever way the
            // player leaves it.
            while (UIOverlayController.instance.GetFrontOverlay() is DecorPurchaseView) {
                yield return null;
            }

            UIOverlayController.instance.ClearOverlays();
            context.ai.DecPauseLock(TUTORIAL_ID);
        }
    }
}
