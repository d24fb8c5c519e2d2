/*
 * Walks the player through serving a specific guest by learning a recipe, then names "UseOliver"
 * as the next step. It finds or spawns the "DownKittyGuestUnitData" guest and scales that guest's
 * move speed and cook multiplier. After a chef dialog it waits for the guest to order and
 * highlights the order button during a second dialog. It then guides taps on the menu decor slot,
 * the settings recipe entry, the learn button and the menu close button. Last come a final dialog,
 * unlocking that guest type, and a guided tap on the guest. Input stays locked except while the
 * player acts in the recipe view, and analytics steps 1 to 3 are logged on the way.
 */
using System.Collections;
using Miraren.Analytics;
using Miraren.Audio;
using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using Miraren.Util;
using FixMath.NET;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using TMPro;
using I2.Loc;
using RedBlueGames.Tools.TextTyper;
using Miraren.BattlePop.GameStateManagement;
using Miraren.TravellersCafe.AI;
using DG.Tweening;

namespace Miraren.TravellersCafe.AI {
    public class TutorialAIUnlockRecipeSubController : TutorialAISubController {
        public const string TUTORIAL_ID = "UnlockRecipe";

        /// <summary>
        /// This factor multiplies the guest's move speed when the tutorial starts and is divided
        /// back out at the end.
        /// </summary>
        public static SkyNum tutorialMoveSpeed = SkyNumUtil.Percent(166);
        /// <summary>
        /// Multiplied into the guest's cookSecMul once, while the guest is being prepared.
        /// </summary>
        public static SkyNum tutorialCookSecMul = SkyNumUtil.Percent(50);  // 2x recipe cook speed

        bool isRequestingPolicy = false;

        public override string GetTutorialId() => TUTORIAL_ID;
        protected override string GetNextTutorialId() => "UseOliver";

        public override IEnumerator ExecuteTutorial(GameLogicContext context) {
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 1, "start"); //start tutorial
            var tutorialView = context.view.GetSubView<TutorialSubView>();
            TutorialSubViewController.StartInputLock();

            //deliver new guest
            var guestUnit = context.game.GetUnitByTemplateId("DownKittyGuestUnitData");            
            // With no such guest, the coroutine waits for loading to finish and one more frame,
            // then spawns the guest. It fetches the guest again through the instance id that
            // CreateNewGuest returns.
            if (guestUnit == null) {
	            while (GameStateManager.instance.isLoading) {
		            yield return null;
	            }
	            yield return null;
	            var newGuestUnitId = context.ai.CreateNewGuest(unitTemplateId: "DownKittyGuestUnitData", state_close: true);
	            guestUnit = context.game.GetUnitByInstanceId(newGuestUnitId);	            
            }
            // movespeed.mul is Fix64, so the SkyNum factor is converted through double. The
            // division at the end uses the same conversion.
            guestUnit.movespeed.mul *= (Fix64)tutorialMoveSpeed.ToDouble();
            guestUnit.cookSecMul *= tutorialCookSecMul; // 2x recipe cook speed
            yield return TutorialSubViewController.FullFigureDialog(
                context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create(
                        UnitUtil.CHEF_STAFF_UNIT_DATA_ID, UnitUtil.STAFF_SPRITE_CHEF_DEFAULT,
                        UnitSpeechBubble.Position.RIGHT,
                        new StringParamLoc(ScriptLocalization.Tutorial_UnlockRecipe.A_ChefNewRecipe)
                    )
                ), true
            );
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 2, "chef_dialog_a");//chef_dialog_a
            // Polls once per frame until the guest reaches its ordering-food state. The order
            // button only exists to highlight after that.
            while(!(guestUnit.unitState is UnitStateOrderingFood)) {
                yield return null;
            }
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 3, "wait_for_food_order");//wait for food order
            var unitView = context.view.GetUnitView(guestUnit.GetInstanceId());
            // When the view lacks the order-food component, the transform is null and the
            // highlight is skipped.
            var foodOrderFoodButton = unitView.GetUnitViewComp<UnitViewCompCafeOrderFood>()?.orderFoodButton.transform;
            if (foodOrderFoodButton != null) {
                TutorialSubViewController.DisplayHighlight(tutorialView, foodOrderFoodButton, new TutorialSubViewController.HighlightOptions() {
                    isOverrideWorldSize = true,
                    overrideWorldSize = new Vector2(2.0f, 2.0f),
                    offset = new Vector2(0.0f, 0.0f)
                });
            }

            yield return TutorialSubViewController.FullFigureDialog(
                context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create(
                        UnitUtil.CHEF_STAFF_UNIT_DATA_ID, UnitUtil.STAFF_SPRITE_CHEF_DEFAULT,
                        UnitSpeechBubble.Position.RIGHT,
                        new StringParamLoc(ScriptLocalization.Tutorial_UnlockRecipe.B_ChefGuestWants, ScriptLocalization.CafeRecipe_SpaghettiBolognese.Name)
                    )
                ), true
            );
            TutorialSubViewController.StopHighlight(tutorialView);

            var setting = CoreGameSettings.GetSettings();
            var roomsView = context.view.GetSubView<RoomsSubView>();
            // The room change starts a scroll, and the loop waits for it to finish before the menu
            // decor slot is used as a tap target.
            context.game.SetCurRoomId(CoreGameSettings.GetSettings().cafeRoomId);
            while (roomsView.roomScroller.isScrolling) {
                yield return null;
            }
            var menuDecorView = context.view.GetDecorSlotView(setting.cafeMenuDecorSlotId);
            System.Func<MonoBehaviour> getMenuClickButtonFunc = () => menuDecorView.selectableObj;
            var loc_Guide03 = FloatMessage.ToMessage(ScriptLocalization.Tutorial_AngryGuest.Guide03);
            yield return TutorialSubViewController.TapWithHandAndSpeechBubble(context.view, tutorialView, getMenuClickButtonFunc, loc_Guide03, new TutorialSubViewController.TapHandOptions() { offset = new Vector2(0, 1) }, new TutorialSubViewController.SpeechBubbleOptions { followOffset = new Vector2(-1f, -5f), arrowDir = SpeechBubble.PointerDirection.RIGHT });

            while (!(MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() is CafeMenuView)) {
                yield return null;
            }
            var menuView = MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() as CafeMenuView;
            // Scrolls the menu to the settings tutorial recipe. The button is read lazily, and is
            // null if ScrollTo finds nothing.
            System.Func<MonoBehaviour> learnButton = () => menuView.ScrollTo(setting.angryGuestTutorialRecipe)?.button;
            yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, learnButton, default);                        

            while (!(MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() is CafeMenuRecipeView)) {
                yield return null;
            }
            CafeMenuRecipeView recipeView = MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() as CafeMenuRecipeView;
            // Points at the recipe view's learn button once that view is in front.
            System.Func<MonoBehaviour> buyButton = () => recipeView.learnButton;
            yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, buyButton, default);
            
            // Input is unlocked so the player can finish learning in the recipe view. The lock
            // returns only when the cafe menu is front again.
            TutorialSubViewController.EndInputLock();
            
            while (!(MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() is CafeMenuView)) {
                yield return null;
            }
            TutorialSubViewController.StartInputLock();
            // The close button is read from whichever cafe menu is in front at tap time.
            System.Func<MonoBehaviour> closeButton = () => (MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() as CafeMenuView).closeButton;
            yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, closeButton, default);
            
            yield return TutorialSubViewController.FullFigureDialog(
                context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create(
                        UnitUtil.CHEF_STAFF_UNIT_DATA_ID, UnitUtil.STAFF_SPRITE_CHEF_DEFAULT,
                        UnitSpeechBubble.Position.RIGHT,
                        new StringParamLoc(ScriptLocalization.Tutorial_UnlockRecipe.C_ChefServeGuest)
                    )
                ), true
            );
            // Unlocks this guest type before the player is guided to tap the guest.
            context.game.guestsManager.UnlockGuest("DownKittyGuestUnitData");
            System.Func<MonoBehaviour> serveGuestButton = () => unitView.GetSelectButton();
            var loc_Guide4 = FloatMessage.ToMessage(ScriptLocalization.Tutorial_FirstGuest.D_GuideTakeOrder);
            yield return TutorialSubViewController.TapWithHandAndSpeechBubble(context.view, tutorialView, serveGuestButton, loc_Guide4, new TutorialSubViewController.TapHandOptions { offset = new Vector2(-0.2f, 1.0f), pointerDir = TutorialPointer.PointOrientation.DOWN_LEFT }, new TutorialSubViewController.SpeechBubbleOptions { followOffset = new Vector2(-0.5f, -0.5f), arrowDir = SpeechBubble.PointerDirection.RIGHT });

            // Dividing by the same factor returns the guest's move speed multiplier to its value
            // before the tutorial.
            guestUnit.movespeed.mul /= (Fix64)tutorialMoveSpeed.ToDouble();
            TutorialSubViewController.EndInputLock();
        }
    }
}
