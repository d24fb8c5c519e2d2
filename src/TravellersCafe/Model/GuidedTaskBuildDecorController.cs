/*
 * Guides the player through a "build decor" task and tracks its progress. Each 10 FPS tick reports
 * progress once the target decor is unlocked in its slot. Descriptions and the icon come from the
 * decor, slot and room template data. HandleGuideToDecor is a coroutine in three stages, covering
 * the HUD upgrade button, the decor upgrade overlay and the decor purchase overlay. Each stage
 * shows a tutorial arrow, waits up to GuideDuration for the player to act, and stops the arrows
 * before moving on or giving up.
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
using UnityEngine.UI;

namespace Miraren.TravellersCafe.Model {
    public class GuidedTaskBuildDecorController : GuidedTaskController {
        /// <summary>
        /// The early IsComplete return stops progress reports once progress reaches maxProgress.
        /// Until then, each tick where the slot reports the decor as unlocked reports a progress of
        /// 1.
        /// </summary>
        public override void OnUpdate10FPS(GuidedTask guidedTask, GameLogicContext context) {
            if (IsComplete(guidedTask, context.game)) return;

            // This is a direct cast, so a task of another type throws InvalidCastException. The
            // base registry pairs GuidedTaskBuildDecor with this controller.
            GuidedTaskBuildDecor gb = (GuidedTaskBuildDecor)guidedTask;
            if (context.game.GetDecorSlot(gb.decorSlotId).IsUnlocked(gb.decorId)) {
                context.game.UpdateGuidedTaskProgress(1);
            }
        }

        /// <summary>
        /// The short form names only the decor. The long form names the decor, then the slot name
        /// wrapped in parentheses and DescSpecialColor, then the room name. For example, slot
        /// "Corner" is shown as "(Corner)" in red.
        /// </summary>
        public override StringParamLoc GetDescription(CoreGame game, GuidedTask guidedTask, bool isShortDesc = false) {
            GuidedTaskBuildDecor gb = guidedTask as GuidedTaskBuildDecor;
            DecorData decorData = DecorData.GetDecorById(gb.decorId);

            var decorSlot = DecorSlotData.GetDecorSlotByTemplateId(gb.decorSlotId);
            // The room comes from the live game, and its templateId is then used to fetch the
            // template data that holds the display name.
            var room = game.GetRoomByDecorSlot(gb.decorSlotId);
            var roomData = RoomData.GetRoomByTemplateId(room.templateId);

            if (isShortDesc) {
                return (StringParamLoc)(string)new StringParamLoc(ScriptLocalization.GuidedTask.BuildDecorShort, new object[] {
                    new StringParamLoc(decorData.name, DescSpecialColor)
                });
            }

            return (StringParamLoc)(string)new StringParamLoc(ScriptLocalization.GuidedTask.BuildDecor, new object[] {
                new StringParamLoc(decorData.name, DescSpecialColor),
                StringUtil.ToRichTextColor(string.Format("({0})", decorSlot.name), DescSpecialColor),
                roomData.name
            });
        }

        /// <summary>
        /// The iconPrefab argument is not used here. The icon is always the decor's thumbnail
        /// prefab, set on the anchor before AddChild is called.
        /// </summary>
        public override void SetIcon(CoreGame game, CoreGameView gameView, GuidedTask guidedTask, UIAnchor anchor, SkyAssetPrefab iconPrefab = null) {
            var decor = DecorData.GetDecorById((guidedTask as GuidedTaskBuildDecor).decorId);

            anchor.SetPrefab(decor.decorThumbnailPrefab);
            anchor.AddChild();
        }

        /// <summary>
        /// Static, so other controllers can call it with just two ids. If either id is null or
        /// empty, the coroutine ends at once and shows no arrow.
        /// </summary>
        public static IEnumerator HandleGuideToDecor(CoreGame game, CoreGameView gameView, string decorSlotId, string decorId) {
            if (string.IsNullOrEmpty(decorSlotId) || string.IsNullOrEmpty(decorId)) yield break;

            var tutorialView = gameView.GetSubView<TutorialSubView>();
            var headsUpDisplayView = gameView.GetSubView<HeadsUpDisplaySubView>();
            var roomsSubView = gameView.GetSubView<RoomsSubView>();

            var room = game.GetRoomByDecorSlot(decorSlotId);
            // Switching the current room starts the room scroller moving to the slot's room, which
            // is why the scroller is waited on below.
            game.SetCurRoomId(room.templateId);

            TutorialSubViewController.DisplayArrow(tutorialView, headsUpDisplayView.upgradeButton.button.transform, headsUpDisplayView.upgradeButton.transform, TutorialArrow.Position.Left);

            // Wait for room scroller move done
            while (roomsSubView.roomScroller.isScrolling) yield return null;

            // Stage one waits at most GuideDuration (10 s) for DecorUpgradeView to become the
            // front overlay. Elapsed time is summed from Time.deltaTime, so if about 10.02 s pass
            // without it, the loop exits and the guide ends after the arrows are cleared.
            float elapsedTime = 0f;
            while (elapsedTime <= GuideDuration && !(UIOverlayController.instance.GetFrontOverlay() is DecorUpgradeView)) {
                yield return null;
                elapsedTime += Time.deltaTime;
            }
            // Arrows are stopped before the timeout check, so they are cleared on both the success
            // path and the give-up path.
            TutorialSubViewController.StopArrows(tutorialView);

            // If can not find DecorUpgradeView, just stop this guiding
            if (elapsedTime > GuideDuration) yield break;

            // Wait for DecorUpgradeView init
            var decorUpgradeView = UIOverlayController.instance.GetFrontOverlay() as DecorUpgradeView;
            // The overlay's room scroller must finish initializing before ScrollTo can find cells.
            yield return decorUpgradeView.roomScroller.WaitForInitializeDone();

            DecorUpgradeCellView decorCellView = null;
            // ScrollTo is retried once per frame until it returns a cell view, and this loop has
            // no time limit.
            while (decorCellView == null) {
                decorCellView = decorUpgradeView.ScrollTo(decorSlotId);
                yield return null;
            }
            // The starting scroll position and tab are recorded so that a player scroll of more
            // than 0.001 or a tab switch ends the wait.
            float startScrollPos = decorUpgradeView.roomScroller.scroller.ScrollPosition;
            int curTabIndex = decorUpgradeView.roomTabBar.currentIndex;
            TutorialSubViewController.DisplayArrow(tutorialView, decorCellView.button.transform, null, TutorialArrow.Position.Right);

            elapsedTime = 0f;
            // Stage two also ends when the upgrade overlay closes, when DecorPurchaseView comes to
            // the front, or after 10 s.
            while (elapsedTime <= GuideDuration && decorUpgradeView?.isOpen == true
                && !(UIOverlayController.instance.GetFrontOverlay() is DecorPurchaseView)
                && curTabIndex == decorUpgradeView.roomTabBar.currentIndex && MathUtil.NearlyEquals(startScrollPos, decorUpgradeView.roomScroller.scroller.ScrollPosition, 0.001f)) {
                yield return null;
                elapsedTime += Time.deltaTime;
            }

            TutorialSubViewController.StopArrows(tutorialView);

            // The purchase view is captured before the 0.4 s pause. If it is not open after the
            // pause, the guide ends.
            var decorPurchaseView = UIOverlayController.instance.GetFrontOverlay() as DecorPurchaseView;
            yield return new WaitForSeconds(0.4f);
            if (decorPurchaseView?.isOpen != true) yield break;

            // ScrollTo may return null. The arrow is shown only when a cell was found and the
            // target decor is not already the selected one.
            DecorPurchaseCellView decorItemView = decorPurchaseView.ScrollTo(decorId);
            if (UIOverlayController.instance.GetFrontOverlay() is DecorPurchaseView) {
                string selectedDecorId = decorPurchaseView.GetSelectedDecorId();
                if (decorItemView != null && selectedDecorId != decorId) {
                    startScrollPos = decorPurchaseView.scroller.ScrollPosition;
                    TutorialSubViewController.DisplayArrow(tutorialView, decorItemView.button.transform, null, TutorialArrow.Position.Right);

                    elapsedTime = 0f;
                    // Stage three ends when the player selects the target decor, scrolls the list,
                    // closes the overlay, or 10 s pass.
                    while (elapsedTime <= GuideDuration && decorPurchaseView?.isOpen == true
                        && decorId != decorPurchaseView?.GetSelectedDecorId() && MathUtil.NearlyEquals(startScrollPos, decorPurchaseView.scroller.ScrollPosition, 0.001f)) {
                        yield return null;
                        elapsedTime += Time.deltaTime;
                    }
                }
            }

            // Clears the arrow shown in stage three. It is harmless when no arrow is showing.
            TutorialSubViewController.StopArrows(tutorialView);
        }

        /// <summary>
        /// Runs from the base GoTo, hosted on the HUD guided task button.
        /// </summary>
        protected override IEnumerator HandleGoTo(CoreGame game, CoreGameView gameView, GuidedTask guidedTask) {
            GuidedTaskBuildDecor gb = guidedTask as GuidedTaskBuildDecor;
            yield return HandleGuideToDecor(game, gameView, gb.decorSlotId, gb.decorId);
        }

        /// <summary>
        /// Called by StopCurrentGoTo before the coroutine is stopped, so an arrow from any stage is
        /// removed.
        /// </summary>
        protected override void HandleStopGoto(CoreGame game, CoreGameView gameView, GuidedTask guidedTask) {
            TutorialSubViewController.StopArrows(gameView.GetSubView<TutorialSubView>());
        }
    }
}
