/*
 * Guides the player through upgrading the cafe's menu decor slot as a coroutine. It plays a chef
 * dialog, then a highlighted tap on the HUD upgrade button, a hand-guided tap on the menu slot
 * cell, and a hand-guided tap on the buy button with the farm menu decor already selected. Before
 * touching each overlay, it waits until that overlay reaches the front, and analytics steps 1 to 4
 * mark progress. Input stays locked from start to finish, and the chain continues with the
 * "Promote" tutorial.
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
using FloatMessage = Miraren.UI.MetaUI.FloatMessage;

namespace Miraren.TravellersCafe.AI {
    public class TutorialAIBuildMenuSubController : TutorialAISubController {
        public const string TUTORIAL_ID = "BuildMenu";

        public override string GetTutorialId() {
            return TUTORIAL_ID;
        }

        protected override string GetNextTutorialId() {
            return "Promote";
        }

        public override IEnumerator ExecuteTutorial(GameLogicContext context) {
            // Paired with EndInputLock at the end of the coroutine, so code added between them
            // must not leave the method early or the lock stays on.
            TutorialSubViewController.StartInputLock();
            
            TutorialSubView tutorialView = context.view.GetSubView<TutorialSubView>();
            
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 1, "start");
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, 
                DialogSequence.Create( DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, 
                                             UnitSpeechBubble.Position.Right, ScriptLocalization.Tutorial_BuildMenu.A_ChefUpgradeCafe
            )),
            true);
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 2, "chef_dialog");
            
            HeadsUpDisplaySubView hudView = context.view.GetSubView<HeadsUpDisplaySubView>();
            
            // The button is passed as a lambda so the helper reads it from the HUD when it calls
            // it, not now.
            Func<UnityEngine.MonoBehaviour> buttonFunc = () => {
                return hudView.upgradeButton.button;
            };
            yield return TutorialSubViewController.TapWithHighlightAndSpeechBubble(context.view, tutorialView, buttonFunc,
                FloatMessage.ToMessage(ScriptLocalization.Tutorial_BuildMenu.B_GuideBuildMenu),
                new TutorialSubViewController.HighlightOptions() {leftMargin = 5f, rightMargin = 5f, topMargin = 70f, botMargin = 50f},
                new TutorialSubViewController.SpeechBubbleOptions() {followOffset = new UnityEngine.Vector2(0f, 0.3f), arrowDir = SpeechBubble.PointerDirection.Down});

            // Polls once per frame until the decor upgrade view is the front overlay, and waits
            // indefinitely if it never appears.
            while (!(UIOverlayController.instance.GetFrontOverlay() is DecorUpgradeView)) {
                yield return null;
            }

            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 3, "tapped_decor_upgrade");
            DecorUpgradeView upgradeView = UIOverlayController.instance.GetFrontOverlay() as DecorUpgradeView;
            // Waits for the upgrade view's room scroller to finish initializing before the lambda
            // below scrolls it.
            yield return upgradeView.roomScroller.WaitForInitializeDone();

            // Each call scrolls to the menu slot cell and returns its button, or null when
            // ScrollTo returns no cell.
            Func<UnityEngine.MonoBehaviour> decorBtn = () => {
                DecorUpgradeCellView decorView = upgradeView.ScrollTo("CafeMenuDecorSlotData");
                return decorView?.button;
            };

            yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, decorBtn);
            while (!(UIOverlayController.instance.GetFrontOverlay() is DecorPurchaseView)) {
                yield return null;
            }

            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 4, "tapped_menu_slot");
            DecorPurchaseView purchaseView = UIOverlayController.instance.GetFrontOverlay() as DecorPurchaseView;
            // The slot is scrolled to and the farm menu decor selected in code, so the only guided
            // action left is pressing buy.
            purchaseView.ScrollTo("CafeMenuDecorSlotData");
            purchaseView.SelectDecor("CafeMenuFarmDecorData");

            Func<UnityEngine.MonoBehaviour> buyButton = () => {
                return purchaseView.buyButton;
            };

            yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, buyButton);

            TutorialSubViewController.EndInputLock();
        }
    }
}
