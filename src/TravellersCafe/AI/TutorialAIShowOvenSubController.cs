/*
 * Runs a coroutine that takes the player to the bakery room and opens the decor upgrade and
 * purchase views through guided taps. It then points at the unlock requirements of the
 * BakeryOvenHayDecorData decor. The number of Swagger items that decor requires is read from its
 * DecorData and inserted into the chef's dialog. The input and pause locks are taken at the start
 * and released in reverse order at the end. Overlays are cleared once before the upgrade view
 * opens and again before the closing promoter and chef dialog.
 */
using I2.Loc;
using Miraren.Analytics;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using Miraren.Util;
using System.Collections;
using UnityEngine;

namespace Miraren.TravellersCafe.AI {
    public class TutorialAIShowOvenSubController : TutorialAISubController {

        public const string TUTORIAL_ID = "ShowOven";
        

        #region ---> Inherited


        public override string GetTutorialId() {
            return TUTORIAL_ID;
        }

        protected override string GetNextTutorialId() {
            // No further tutorial is chained here; this id is the one UnlockBakery's
            // GetNextTutorialId points to.
            return "None";
        }

        public override IEnumerator ExecuteTutorial(GameLogicContext context) {
            TutorialSubViewController.StartInputLock();
            context.ai.IncPauseLock(TUTORIAL_ID);

            var roomsSubView = context.view.GetSubView<RoomsSubView>();
            context.game.SetCurRoomId(CoreGameSettings.GetSettings().bakeryRoomId);
            while (roomsSubView.roomScroller.isScrolling) {
                yield return null;
            }

            // Closing any open overlays first means the DecorUpgradeView opened by the tap can
            // become the front overlay the loop below waits for.
            MonoBehaviourSingleton<UIOverlayController>.instance.ClearOverlays();

            // Open decor upgrade view
            var tutorialView = context.view.GetSubView<TutorialSubView>();
            var hudView = context.view.GetSubView<HeadsUpDisplaySubView>();

            yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, () => hudView.upgradeButton.button);

            while (!(MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() is DecorUpgradeView)) {
                yield return null;
            }
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 3, "tapped_decor_upgrade");

            // Open decor purchase view
            var upgradeView = MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() as DecorUpgradeView;
            // The room scroller must finish initializing before ScrollTo can locate the oven
            // slot's cell.
            yield return upgradeView.roomScroller.WaitForInitializeDone();
            yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, () => upgradeView.ScrollTo("BakeryOvenDecorSlotData")?.button);


            while (!(MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() is DecorPurchaseView)) {
                yield return null;
            }
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 4, "tapped_menu_slot");

            var purchaseView = MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() as DecorPurchaseView;
            // The slot is scrolled to and the hay decor selected directly, with no guided tap. The
            // single yield lets one frame pass before the requirement view is looked up.
            purchaseView.ScrollTo("BakeryOvenDecorSlotData");
            purchaseView.SelectDecor("BakeryOvenHayDecorData");
            yield return null;

            // Show requirements
            var purchaseInfo = purchaseView.decorInfo.Find<DecorInfoUnlockReqs>();
            TutorialSubViewController.DisplayArrow(
                tutorialView,
                purchaseInfo.reqTextPool.transform
            );

            // Only this highlight sets updateEveryFrame; the other highlights in these tutorials
            // use default options.
            TutorialSubViewController.DisplayHighlight(
                tutorialView,
                purchaseInfo.reqTextPool.transform,
                new TutorialSubViewController.HighlightOptions {
                    updateEveryFrame = true,
                }
            );

            // Find the required count
            var numRequired = 0;
            var decorData = DecorData.GetDecorById("BakeryOvenHayDecorData");
            if (decorData.requirements != null) {
                foreach (var chest in decorData.requirements) {
                    if (chest.specType == SpecType.Swagger) {
                        numRequired = chest.dropCount.RoundToInt();
                        break;
                    }
                }
            }
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.Right, new StringParamLoc(ScriptLocalization.Tutorial_ShowOven.A_ChefRequirements, numRequired, SpecType.Swagger.ToIconString()))
                ), true);

            // The highlight and arrow stay up during the chef's requirement dialog and are removed
            // after it ends. The purchase view is then closed before the promoter speaks.
            TutorialSubViewController.StopHighlight(tutorialView);
            
            TutorialSubViewController.StopArrows(tutorialView);

            MonoBehaviourSingleton<UIOverlayController>.instance.ClearOverlays();

            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.Tutorial_ShowOven.B_PromoterNoPay, ScriptLocalization.Tutorial_ShowOven.C_PromoterPleaseBread),
                    DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.Right, ScriptLocalization.Tutorial_ShowOven.D_ChefPleaseUpgrade)
                ), true);

            // The pause lock is released before input is unlocked, the reverse of the order they
            // were taken.
            context.ai.DecPauseLock(TUTORIAL_ID);
            TutorialSubViewController.EndInputLock();
        }

        #endregion
    }
}
