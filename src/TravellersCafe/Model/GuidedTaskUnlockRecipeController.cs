/*
 * Drives a guided task that asks the player to learn one cafe recipe. Each tick reports progress 1
 * once the game says the recipe is unlocked. The description highlights the recipe name, with a
 * short and a long form. Guidance first switches to the room holding the cafe menu decor slot and
 * waits for the room scroll to settle. It then points an arrow at the menu decor until the cafe
 * menu opens. Next it scrolls the menu to the recipe and points at its cell until the player opens
 * the recipe, scrolls or closes the menu. Each waiting stage times out after about 10 seconds.
 */
using I2.Loc;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using Miraren.Util;
using System.Collections;
using UnityEngine;

namespace Miraren.TravellersCafe.Model
{
    public class GuidedTaskUnlockRecipeController : GuidedTaskController
    {
        public override void OnUpdate10FPS(GuidedTask guidedTask, GameLogicContext context)
        {
            if (IsComplete(guidedTask, context.game))
                return;

            var unlockRecipeTask = (GuidedTaskUnlockRecipe)guidedTask;
            // Progress is all-or-nothing: 1 as soon as the recipe is unlocked.
            if (context.game.IsRecipeUnlocked(unlockRecipeTask.cafeRecipeId))
            {
                context.game.UpdateGuidedTaskProgress(1);
            }
        }

        public override StringParamLoc GetDescription(CoreGame game, GuidedTask guidedTask, bool isShortDesc = false)
        {
            var recipeData = CafeRecipeData.GetRecipeById(((GuidedTaskUnlockRecipe)guidedTask).cafeRecipeId);

            // The short and long forms differ only in their localized template; both get the
            // recipe name in the highlight colour.
            if (isShortDesc)
                return new StringParamLoc(ScriptLocalization.GuidedTask.LearnRecipeShort, new object[] { recipeData.name.ToRichTextColor(DescSpecialColor) });

            return new StringParamLoc(ScriptLocalization.GuidedTask.LearnRecipe, new object[] { recipeData.name.ToRichTextColor(DescSpecialColor) });
        }

        public override void SetIcon(CoreGame game, CoreGameView gameView, GuidedTask guidedTask, UIAnchor anchor, SkyAssetPrefab iconPrefab = null)
        {
            var recipeData = CafeRecipeData.GetRecipeById(((GuidedTaskUnlockRecipe)guidedTask).cafeRecipeId);

            anchor.SetPrefab(recipeData.thumbnailPrefab);
            // Unlike the staff icon, this uses the recipe's own thumbnail prefab and only adds a
            // child instance, with no sprite set by hand.
            anchor.AddChild();
        }

        protected override IEnumerator HandleGoTo(CoreGame game, CoreGameView gameView, GuidedTask guidedTask)
        {
            var recipeTask = guidedTask as GuidedTaskUnlockRecipe;
            var tutorialView = gameView.GetSubView<TutorialSubView>();

            var roomsSubView = gameView.GetSubView<RoomsSubView>();
            // The settings' cafe menu decor slot id locates the room, its view, the slot and the
            // decor view; each of these must exist or the chain throws.
            var menuRoom = game.GetRoomByDecorSlot(CoreGameSettings.GetSettings().cafeMenuDecorSlotId);
            var roomView = roomsSubView.GetRoomViewByTemplateId(menuRoom.templateId);
            var decorSlot = game.GetDecorSlot(CoreGameSettings.GetSettings().cafeMenuDecorSlotId);
            var menuDecorView = roomView.GetDecorView(decorSlot.GetInstanceId());

            // The arrow is placed only after the room scroller stops, so it points at the menu's
            // final position.
            game.SetCurRoomId(menuRoom.templateId);
            while(roomsSubView.roomScroller.isScrolling)
            {
                yield return null;
            }

            TutorialSubViewController.DisplayArrow(tutorialView, menuDecorView.selectableObj.transform, roomView.uiParent);

            var elapsedTime = 0f;
            // Waits until the cafe menu overlay is in front, or until the total frame time passes
            // 10 seconds.
            while (elapsedTime <= 10f  && !(UIOverlayController.instance.GetFrontOverlay() is CafeMenuView))
            {
                yield return null;
                elapsedTime += Time.deltaTime;
            }

            TutorialSubViewController.StopArrows(tutorialView);

            if (elapsedTime > 10f)
                yield break;

            var cafeMenuView = UIOverlayController.instance.GetFrontOverlay() as CafeMenuView;
            // The cell is requested as soon as the menu is detected, and the same reference is
            // used after the pause below.
            var recipeCellView = cafeMenuView.ScrollTo(recipeTask.cafeRecipeId);

            yield return new WaitForSeconds(0.4f);

            // The menu may close during the 0.4 second pause; a null or closed menu ends guidance.
            if (cafeMenuView?.isOpen != true)
                yield break;

            // Any scroll of 0.001 or more from this position ends the second stage, as does
            // opening the recipe view.
            var startScrollPos = cafeMenuView.scroller.scroller.ScrollPosition;

            TutorialSubViewController.DisplayArrow(tutorialView, recipeCellView.button.transform);

            elapsedTime = 0f;
            while (elapsedTime <= 10f && cafeMenuView?.isOpen == true && !(UIOverlayController.instance.GetFrontOverlay() is CafeMenuRecipeView) && MathUtil.NearlyEquals(startScrollPos, cafeMenuView.scroller.scroller.ScrollPosition, 0.001f))
            {
                yield return null;
                elapsedTime += Time.deltaTime;
            }

            TutorialSubViewController.StopArrows(tutorialView);
        }

        protected override void HandleStopGoto(CoreGame game, CoreGameView gameView, GuidedTask guidedTask)
        {
            var tutorialView = gameView.GetSubView<TutorialSubView>();
            TutorialSubViewController.StopArrows(tutorialView);
        }
    }
}
