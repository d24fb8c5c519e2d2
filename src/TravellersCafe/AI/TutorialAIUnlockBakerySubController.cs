/*
 * Decides when the bakery introduction should run and plays it as a coroutine. IsTrigger returns
 * true only when this tutorial is not yet complete, the bakery room is unlocked, and that room has
 * no player decors unlocked. ExecuteTutorial scrolls to the bakery and opens an animated overlay.
 * It then drives that overlay with animator triggers between three chef dialogs. Once done, it
 * names ShowOven as the next tutorial.
 */
using UnityEngine;
using System.Collections;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;
using I2.Loc;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.TravellersCafe.Template;
using Miraren.Util;
using Miraren.Analytics;

namespace Miraren.TravellersCafe.AI {
    public class TutorialAIUnlockBakerySubController : TutorialAISubController {

        public const string TUTORIAL_ID = "UnlockBakery";

        public override bool IsTrigger(GameLogicContext context) {

            var settings = CoreGameSettings.GetSettings();

            if (context.game.tutorialManager.IsTutorialComplete(GetTutorialId())) {
                return false;
            }

            if (!context.game.IsRoomUnlocked(settings.bakeryRoomId)) {
                return false;
            }

            // Any unlocked player decor in the bakery blocks the trigger; only a count of exactly
            // zero lets it run.
            if (context.game.GetRoomByTemplateId(settings.bakeryRoomId).CountNumPlayerDecorsUnlocked() != 0) {
                return false;
            }

            return true;
        }


        #region --> Inherited


        public override string GetTutorialId() {
            return TUTORIAL_ID;
        }

        protected override string GetNextTutorialId() {
            // Chains into ShowOven, which continues in the bakery with the oven decor's
            // requirements.
            return TutorialAIShowOvenSubController.TUTORIAL_ID;
        }


        public override IEnumerator ExecuteTutorial(GameLogicContext context) {

            TutorialSubViewController.StartInputLock();
            context.ai.IncPauseLock(TUTORIAL_ID);

            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 1, "start");

            var tutorialView = context.view.GetSubView<TutorialSubView>();
            var hudView = context.view.GetSubView<HeadsUpDisplaySubView>();
            var coreSettings = CoreGameSettings.GetSettings();
            // Overlays are cleared before the bakery overlay is created, so no other overlay stays
            // open beneath it.
            MonoBehaviourSingleton<UIOverlayController>.instance.ClearOverlays();
            var roomsSubView = context.view.GetSubView<RoomsSubView>();

            context.game.SetCurRoomId(CoreGameSettings.GetSettings().bakeryRoomId);
            while (roomsSubView.roomScroller.isScrolling) {
                yield return null;
            }

            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 2, "scroll_to_bakery");

            var assetView = new SkyAssetPrefab(AssetLoadType.LocalResources, "tutorial/prefabs", "TutorialUnlockBakeryOverlay");
            var bakeryOverlay = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOrOpenOverlay<UIOverlay>(assetView, null);
            // The overlay's Animator receives the DisplayPhoto and Hide triggers later in this
            // sequence.
            var overlayAnim = bakeryOverlay.GetComponent<Animator>();

            // Wait for alessia to finish fading
            yield return new WaitForSeconds(1.75f);


            // Default ChefUnit
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.Right, ScriptLocalization.Tutorial_UnlockBakery.A_ChefReminiscence)),
                    true);


            // Show picture of Alessia
            overlayAnim.SetTrigger("DisplayPhoto");

            // Joy ChefUnit
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                    DialogSequence.Create(
                        DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_JOY, UnitSpeechBubble.Position.Right, ScriptLocalization.Tutorial_UnlockBakery.B_ChefAlessiaTaughtMe)), true);

            // The Hide trigger fires first and then isOpen is polled, so the final dialog starts
            // only after the overlay has closed.
            overlayAnim.SetTrigger("Hide");

            while (bakeryOverlay.isOpen) {
                yield return null;
            }


            // Cry ChefUnit
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                   DialogSequence.Create(
                       DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_CRY, UnitSpeechBubble.Position.Right, ScriptLocalization.Tutorial_UnlockBakery.C_ChefOvenBroken)), true);

            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 6, "end");
            // The locks are released in reverse order of how they were taken, after the end step
            // is logged.
            context.ai.DecPauseLock(TUTORIAL_ID);
            TutorialSubViewController.EndInputLock();
        }

        #endregion
    }
}
