/*
 * Runs a one-time tutorial coroutine that guides the player through unlocking the
 * "YangFairyUnitData" fairy in the sanctuary room. IsTrigger decides when it may start, and
 * ExecuteTutorial then runs the steps in order. The steps are: scroll to the sanctuary, play
 * dialog, point at the fence decor, point at the fairy's entry in the manage overlay, and point at
 * the upgrade button in the info view. After that come more dialog and a photo overlay, and a
 * story is started. The AI pause lock and the input lock are taken at the start of the coroutine
 * and released just before that story starts.
 */
using System.Collections;
using I2.Loc;
using Miraren.Analytics;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using Miraren.Util;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
    public class TutorialAISummonFairySubController : TutorialAISubController
    {
        /// <summary>
        /// Serves as the tutorial id, the analytics key and the pause-lock key, so IncPauseLock and
        /// DecPauseLock are called with the same value.
        /// </summary>
        public const string TUTORIAL_ID = "SummonFairy";

        public override string GetTutorialId()
        {
            return TUTORIAL_ID;
        }

        /// <summary>
        /// Returns the literal "None" as the next id; the flow continues through the story started
        /// at the end of ExecuteTutorial.
        /// </summary>
        protected override string GetNextTutorialId()
        {
            return "None";
        }

        /// <summary>
        /// Checks run in order and stop at the first one that fails. A completed tutorial returns
        /// false even when the fairy could be unlocked, and a locked sanctuary also returns false.
        /// Otherwise the result is whatever IsCanUnlockFairy reports.
        /// </summary>
        public override bool IsTrigger(GameLogicContext context)
        {
            var settings = CoreGameSettings.GetSettings();

            var isTutorialComplete = context.game.tutorialManager.IsTutorialComplete(GetTutorialId());
            if (isTutorialComplete)
                return false;

            var isSanctuaryUnlocked = context.game.IsRoomUnlocked(settings.sanctuaryRoomId);
            if (!isSanctuaryUnlocked)
                return false;

            // This fairy id must match fairyId in ExecuteTutorial, so the tutorial only triggers
            // for the same fairy it later points at.
            var isCanUnlockFairy = context.game.IsCanUnlockFairy("YangFairyUnitData");

            return isCanUnlockFairy;
        }

        /// <summary>
        /// Each yielded IEnumerator or WaitForSeconds suspends this coroutine until it finishes, so
        /// every step waits for the previous player action or dialog.
        /// </summary>
        public override IEnumerator ExecuteTutorial(GameLogicContext context)
        {
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 1, "start");

            // The pause lock and the input lock are released only at the end of this method, so
            // every step up to there runs with AI paused and input locked.
            context.ai.IncPauseLock(TUTORIAL_ID);
            var tutorialSubView = context.view.GetSubView<TutorialSubView>();
            var hudSubView = context.view.GetSubView<HeadsUpDisplaySubView>();
            var settings = CoreGameSettings.GetSettings();
            TutorialSubViewController.StartInputLock();

            var roomsSubView = context.view.GetSubView<RoomsSubView>();
            var sanctuaryId = CoreGameSettings.GetSettings().sanctuaryRoomId;
            // Changing the current room makes the room scroller move, and the loop waits until it
            // stops so the dialog and the fence pointer target the sanctuary in place.
            context.game.SetCurRoomId(sanctuaryId);
            while (roomsSubView.roomScroller.isScrolling)
                yield return null;

            // godmother dialog
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialSubView,
                DialogSequence.Create(
                    DialogMessage.Create("GodmotherStaffUnitData", UnitSpeechBubble.Position.Top,
                        ScriptLocalization.Tutorial_SummonFairy.A_GodmotherCanSummon
                    )
                ), true);

            // point at fence
            var fenceDecorView = context.view.GetDecorSlotView(settings.sanctuaryFenceDecorSlotId);
            // The target is passed as a lambda, so TapWithHand reads selectableObj itself instead
            // of getting a value taken here; the hand is drawn with an offset of (0, 0.75).
            yield return TutorialSubViewController.TapWithHand(context.view, tutorialSubView, () => fenceDecorView.selectableObj,
                new TutorialSubViewController.TapHandOptions() {offset = new Vector2(0, 0.75f)});

            // wait for fairy manage overlay
            while (!(UIOverlayController.instance.GetFrontOverlay() is FairyManageOverlay))
                yield return null;
            // The front overlay is read again after the loop has seen a FairyManageOverlay. The
            // code then waits for its scroller to initialize, so that ScrollTo can find the
            // fairy's entry.
            var fairyManageOverlay = UIOverlayController.instance.GetFrontOverlay() as FairyManageOverlay;
            yield return fairyManageOverlay.scroller.WaitForInitializeDone();

            // point at enable button
            var fairyId = "YangFairyUnitData";
            // ScrollTo runs inside the lambda, and the ?. makes the target null when ScrollTo
            // returns null.
            yield return TutorialSubViewController.TapWithHand(context.view, tutorialSubView, () => fairyManageOverlay.scroller.ScrollTo(fairyId)?.button);

            // wait for info view
            while (!(UIOverlayController.instance.GetFrontOverlay() is FairyInfoView))
                yield return null;
            // Uses the same wait-then-read pattern as the manage overlay, so the cast here matches
            // the type the loop just checked.
            var fairyInfoView = UIOverlayController.instance.GetFrontOverlay() as FairyInfoView;

            // point at upgrade button
            yield return TutorialSubViewController.TapWithHand(context.view, tutorialSubView, () => fairyInfoView.upgradeButton, new TutorialSubViewController.TapHandOptions(){delayTime = 0.25f});

            // wait for info view to close
            while (UIOverlayController.instance.GetFrontOverlay() is FairyInfoView)
                yield return null;
            // The loop exits once the info view is no longer the front overlay, and a one-second
            // pause follows before the next dialog.
            yield return new WaitForSeconds(1f);

            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialSubView,
                DialogSequence.Create(
                    DialogMessage.Create("YangFairyUnitData", UnitUtil.FAIRY_SPRITE_YANG, UnitSpeechBubble.Position.Top,
                        ScriptLocalization.Tutorial_SummonFairy.B_TwinkleAppreciate
                    ),
                    DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_JOY, UnitSpeechBubble.Position.Bottom,
                        ScriptLocalization.Tutorial_SummonFairy.C_ChefAreYouHer
                    ),
                    DialogMessage.Create("YangFairyUnitData", UnitUtil.FAIRY_SPRITE_YANG, UnitSpeechBubble.Position.Top,
                        ScriptLocalization.Tutorial_SummonFairy.D_TwinkleLoving
                    ),
                    DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_CRY, UnitSpeechBubble.Position.Bottom,
                        ScriptLocalization.Tutorial_SummonFairy.E_ChefPanic,
                        ScriptLocalization.Tutorial_SummonFairy.F_ChefWhatToDo,
                        ScriptLocalization.Tutorial_SummonFairy.G_ChefSweat
                    ),
                    DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_THINK, UnitSpeechBubble.Position.Bottom,
                        ScriptLocalization.Tutorial_SummonFairy.H_ChefCurse
                    ),
                    DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_JOY, UnitSpeechBubble.Position.Bottom,
                        ScriptLocalization.Tutorial_SummonFairy.I_ChefKiss
                    )
                ), true);

            // Builds a cutscene overlay from a prefab loaded with the External load type and opens
            // it over the tutorial.
            var prefab = new SkyAssetPrefab(AssetLoadType.External, "cutscenes/chap003/prefabs",
                "Chap003GinoKiss_PhotoOverlay");
            var overlay = UIOverlayController.instance.CreateOverlay<UIOverlay>(prefab);
            overlay.Open();
            // After the overlay opens, the code waits 2.75 seconds and then sets the "Broken"
            // trigger on the photo's Animator.
            yield return new WaitForSeconds(2.75f);

            // The Animator is looked up by a fixed child path, and the ?. chain turns the trigger
            // into a no-op if any object on that path, or the Animator itself, is missing.
            var photoAnimator = overlay?.transform.Find("CutscenePhoto/SafeAreaContainer/PhotoContainer/Photo")?.GetComponent<Animator>();
            photoAnimator?.SetTrigger("Broken");

            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialSubView,
                DialogSequence.Create(
                    DialogMessage.Create("YangFairyUnitData", UnitUtil.FAIRY_SPRITE_YANG, UnitSpeechBubble.Position.Top,
                        ScriptLocalization.Tutorial_SummonFairy.J_TwinkleAngry
                    )
                ), true);
            // The overlay is closed only after the dialog above ends, so the photo stays on screen
            // behind that line.
            overlay.Close();

            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialSubView,
                DialogSequence.Create(
                    DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_CRY, UnitSpeechBubble.Position.Bottom,
                        ScriptLocalization.Tutorial_SummonFairy.K_ChefPuzzled
                    ),
                    DialogMessage.Create("YangFairyUnitData", UnitUtil.FAIRY_SPRITE_YANG, UnitSpeechBubble.Position.Top,
                        ScriptLocalization.Tutorial_SummonFairy.L_TwinkleFrustrate
                    ),
                    DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.Bottom,
                        ScriptLocalization.Tutorial_SummonFairy.M_ChefNotAlessia,
                        ScriptLocalization.Tutorial_SummonFairy.N_ChefFromAlessia
                    ),
                    DialogMessage.Create("YangFairyUnitData", UnitUtil.FAIRY_SPRITE_YANG, UnitSpeechBubble.Position.Top,
                        ScriptLocalization.Tutorial_SummonFairy.O_TwinkleAccept
                    )
                ), true);

            context.ai.DecPauseLock(TUTORIAL_ID);
            TutorialSubViewController.EndInputLock();

            // Control ends by starting the story named by nameof(Chap004BitterSweetStoryData)
            // through the story beat sub controller, after both locks are released.
            var storyBeatAISubController = context.ai.GetSubController<StoryBeatAISubController>();
            StoryBeatAISubControllerExtension.StartStory(context, storyBeatAISubController, nameof(Chap004BitterSweetStoryData));
        }
    }
}
