/*
 * Handles the "complete story" guided task. Progress is reported once the last completed chapter
 * reaches the story's chapter, or the story id no longer resolves. The guide uses the story
 * manager's next story, not the task's own story. It routes to a decor slot or a special guest
 * unit that shows the story's start button, switches to that room and waits for the room scroller.
 * GoToStoryButtonHelper then points at the button, waits for StartNextStoryOverlay, and points at
 * its start button. Each wait is capped at GuideDuration.
 */
using System.Collections;
using I2.Loc;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using Miraren.Util;
using UnityEngine;

namespace Miraren.TravellersCafe.Model {
    public class GuidedTaskStoryController : GuidedTaskController {
        /// <summary>
        /// Chapters compare main first, then sub. With last completed 2.3, story 2.3 or 1.9 counts
        /// as done and 2.4 does not. A story id that no longer resolves also counts as done.
        /// </summary>
        public override void OnUpdate10FPS(GuidedTask guidedTask, GameLogicContext context) {
            if (IsComplete(guidedTask, context.game)) return;

            // Direct cast, so a task of another type throws InvalidCastException.
            StoryData story = StoryData.GetStoryById(((GuidedTaskStory)guidedTask).storyId);
            context.game.GetLastCompletedStoryChapter(out var mainChapter, out var subChapter);
            if (story == null || story.mainChapter < mainChapter || (story.mainChapter == mainChapter && story.subChapter <= subChapter)) {
                context.game.UpdateGuidedTaskProgress(1);
            }
        }

        public override StringParamLoc GetDescription(CoreGame game, GuidedTask guidedTask, bool isShortDesc = false) {
            StoryData story = StoryData.GetStoryById( ((GuidedTaskStory)guidedTask).storyId);
            // With an unknown story id, story?.title passes a null title into the description.
            return (StringParamLoc)(string)new StringParamLoc(ScriptLocalization.GuidedTask.CompleteStory, new object[] { new StringParamLoc(story?.title, DescSpecialColor) });
        }

        public override void SetIcon(CoreGame game, CoreGameView gameView, GuidedTask guidedTask, UIAnchor anchor, SkyAssetPrefab iconPrefab = null) {
            var story = StoryData.GetStoryById(((GuidedTaskStory)guidedTask).storyId);
            StartNextStoryOverlayController.InitializeIcon(game, gameView, anchor, story, iconPrefab);
        }

        /// <summary>
        /// Both the decor and guest routes stop when the next story id is null or no longer
        /// resolves to a story.
        /// </summary>
        protected override IEnumerator HandleGoTo(CoreGame game, CoreGameView gameView, GuidedTask guidedTask) {
            string nextStoryId = game.storyManager.nextStoryId;
            if (nextStoryId == null) yield break;
            StoryData nextStory = StoryData.GetStoryById(nextStoryId);
            if (nextStory == null) yield break;

            // A story with both a decor slot and a special guest is routed to the decor slot.
            if (nextStory.decorSlotId != null) {
                yield return HandleGoToDecor(game, gameView, nextStoryId);
            } else if (nextStory.specialGuestId != null) {
                yield return HandleGoToUnit(game, gameView, nextStoryId);
            }
        }

        private IEnumerator HandleGoToDecor(CoreGame game, CoreGameView gameView, string storyId) {
            StoryData story = StoryData.GetStoryById(storyId);
            DecorSlot decorSlot = game.GetDecorSlot(story.decorSlotId);
            Room room = game.GetRoomByDecorSlot(story.decorSlotId);
            if (room == null) yield break;
            var roomSubView = gameView.GetSubView<RoomsSubView>();

            // The room is switched before the slot state is checked, so a slot not in
            // DecorSlotStateStory still moves the view before the guide ends.
            game.SetCurRoomId(room.templateId);
            while (roomSubView.roomScroller.isScrolling) yield return null;

            if (decorSlot == null || decorSlot.decorSlotState == null || !(decorSlot.decorSlotState is DecorSlotStateStory)) yield break;

            // Every link is null-conditional, so a missing slot view, story component, icon or
            // StartNextStoryButton yields null and ends the guide.
            var iconButton = gameView.GetDecorSlotView(story.decorSlotId)?.GetDecorViewComp<DecorViewCompStory>()?.iconInstance?.GetComponent<StartNextStoryButton>();
            if (iconButton == null) yield break;

            yield return GoToStoryButtonHelper(game, gameView, iconButton, room.templateId);
        }

        private IEnumerator HandleGoToUnit(CoreGame game, CoreGameView gameView, string storyId) {
            StoryData story = StoryData.GetStoryById(storyId);
            if (story == null) yield break;
            if (story.specialGuestId == null) yield break;

            Unit unit = game.GetUnitByTemplateId(story.specialGuestId);
            // The guest must currently be in UnitStateStory. Otherwise the unit has no story icon
            // to point at.
            if (unit == null || unit.unitState == null || !(unit.unitState is UnitStateStory)) yield break;

            Room room = game.GetRoomByUnit(unit);
            if (room == null) yield break;
            var roomSubView = gameView.GetSubView<RoomsSubView>();

            game.SetCurRoomId(room.templateId);
            while (roomSubView.roomScroller.isScrolling) yield return null;

            var iconButton = gameView.GetUnitView(unit.GetInstanceId())?.GetUnitViewComp<UnitViewCompStory>()?.iconInstance?.GetComponent<StartNextStoryButton>();
            if (iconButton == null) yield break;

            yield return GoToStoryButtonHelper(game, gameView, iconButton, room.templateId);
        }

        private IEnumerator GoToStoryButtonHelper(CoreGame game, CoreGameView gameView, StartNextStoryButton storyButton, string roomId) {
            var tutorialView = gameView.GetSubView<TutorialSubView>();
            // The arrow targets whichever panel is active: completedPanel if shown, otherwise
            // incompletePanel.
            TutorialSubViewController.DisplayArrow(tutorialView, storyButton.completedPanel.activeSelf ? storyButton.completedPanel.transform : storyButton.incompletePanel.transform, null, TutorialArrow.Position.Left);

            float elapsedTime = 0f;
            // Besides the overlay opening or the 10 s limit, the wait also ends if the player
            // leaves the room. Leaving the room or timing out then ends the guide.
            while (elapsedTime <= GuideDuration && !(UIOverlayController.instance.GetFrontOverlay() is StartNextStoryOverlay) && game.CurRoomId == roomId) {
                yield return null;
                elapsedTime += Time.deltaTime;
            }
            TutorialSubViewController.StopArrows(tutorialView);
            if (elapsedTime > GuideDuration || game.CurRoomId != roomId) yield break;

            // The half-second pause comes before the front overlay is read. The guide ends if that
            // overlay is not an open StartNextStoryOverlay.
            yield return new WaitForSeconds(.5f);
            var nextStoryOverlay = UIOverlayController.instance.GetFrontOverlay() as StartNextStoryOverlay;
            if (nextStoryOverlay?.isOpen != true) yield break;

            // The start button is pointed at only when it is active. Otherwise the coroutine falls
            // through to clear the arrows and finish.
            if (nextStoryOverlay.startButton.gameObject.activeSelf) {
                TutorialSubViewController.DisplayArrow(tutorialView, nextStoryOverlay.startButton.transform, null, TutorialArrow.Position.Right);

                elapsedTime = 0f;
                // Waits until the overlay closes, for example when the player presses start, or
                // until 10 s pass.
                while (elapsedTime <= GuideDuration && nextStoryOverlay?.isOpen == true) {
                    yield return null;
                    elapsedTime += Time.deltaTime;
                }
            }

            TutorialSubViewController.StopArrows(tutorialView);
        }

        /// <summary>
        /// Called by StopCurrentGoTo before the coroutine is stopped, so arrows from either stage
        /// are cleared.
        /// </summary>
        protected override void HandleStopGoto(CoreGame game, CoreGameView gameView, GuidedTask guidedTask) {
            TutorialSubViewController.StopArrows(gameView.GetSubView<TutorialSubView>());
        }
    }
}
