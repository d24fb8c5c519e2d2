/*
 * Decides when to show the angry-guest tutorial and plays it as a coroutine. IsTrigger needs four
 * things: this tutorial is not yet complete, no other tutorial is running, at least two foods have
 * been delivered, and some unit is in the angry state. ExecuteTutorial finds the newest angry unit
 * again and highlights its angry bubble during a chef dialog. It then moves to the cafe room and
 * guides taps on the menu decor slot and on the guest's recipe, waiting each frame for the
 * expected front overlay between steps. The input lock and AI pause lock are taken near the start
 * and released together at the end.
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
    public class TutorialAIAngryGuestSubController : TutorialAISubController {
        public const string TUTORIAL_ID = "AngryGuest";

        /// <summary>
        /// The checks must all pass in order. For example, with FOOD_DELIVERED at 1 it returns
        /// false even while an angry guest is present.
        /// </summary>
        public override bool IsTrigger(GameLogicContext context) {
            //did done tutorial?
            if (context.game.tutorialManager.IsTutorialComplete(TUTORIAL_ID)) {
                return false;
            }
            //cur running tutorial?
            if (!string.IsNullOrEmpty(context.game.tutorialManager.curTutorial) && context.game.tutorialManager.curTutorial != TUTORIAL_NONE) {
                return false;
            }
            //first tutorial?
            if (context.game.playerStatsManager.GetStats(PlayStats.FOOD_DELIVERED) < 2) {
	            return false;
            }
            //have angry units?
            var angryUnit = FindAngryUnit(context.game);
            return angryUnit != null;
        }
        
        public override string GetTutorialId() => TUTORIAL_ID;
        protected override string GetNextTutorialId() => TUTORIAL_NONE;

        /// <summary>
        /// Scans every unit and keeps the angry one whose state has the largest createdAt. Starting
        /// from long.MinValue lets any timestamp qualify, and the strict comparison keeps the first
        /// unit found on a tie. Returns null when the list is null or empty, or when no unit is
        /// angry.
        /// </summary>
        Unit FindAngryUnit(CoreGame game) {
	        var allUnits = game.GetAllUnits();
	        if (allUnits == null) {
		        return null;
	        }
	        long latestCreatedAt = long.MinValue;
	        Unit latestUnit = null;
	        foreach (Unit unit in allUnits) {
		        // The type test runs before the cast, so units in other states are skipped without
		        // a cast exception.
		        if (unit.unitState is UnitStateAngry && ((UnitStateAngry)unit.unitState).createdAt > latestCreatedAt) {
			        latestUnit = unit;
			        latestCreatedAt = ((UnitStateAngry)unit.unitState).createdAt;
		        }
	        }
	        return latestUnit;
        }

        public override IEnumerator ExecuteTutorial(GameLogicContext context) {
	        TutorialSubViewController.StartInputLock();
	        var tutorialView = context.view.GetSubView<TutorialSubView>();
	        var setting = CoreGameSettings.GetSettings();
	        MonoBehaviourSingleton<UIOverlayController>.instance.ClearOverlays();
			// The search runs again because the unit state may have changed since IsTrigger ran.
			var angryUnit = FindAngryUnit(context.game);
			var unitState = angryUnit?.unitState as UnitStateAngry;
            // This releases the input lock before the early return.
            if (unitState == null) {
                TutorialSubViewController.EndInputLock();
                yield break;
            }
            // The settings recipe is the fallback. It is replaced by the angry state's own
            // recipeId whenever that is non-empty.
            string recipeId = CoreGameSettings.GetSettings().angryGuestTutorialRecipe;
			if (unitState != null && !string.IsNullOrEmpty(unitState.recipeId)) {
                recipeId = unitState.recipeId;
			}
			context.ai.IncPauseLock(TUTORIAL_ID); //pause AI to not scroll

			var unitView = context.view.GetUnitView(angryUnit.GetInstanceId());
            {
	            // The null-conditionals skip the highlight when the view lacks the angry component
	            // or its bubble. The dialog still plays in that case.
	            var angryBubbleTrans = unitView.GetUnitViewComp<UnitViewCompAngry>()?.angryBubble?.transform;
	            if (angryBubbleTrans != null) {
		            TutorialSubViewController.DisplayHighlight(tutorialView, angryBubbleTrans, new TutorialSubViewController.HighlightOptions() {
			            isOverrideWorldSize = true,
			            overrideWorldSize = new Vector2(2, 2),
			            offset = new Vector2(0.0f, 0.0f),
		            });	            
	            }
            }
            
			yield return TutorialSubViewController.FullFigureDialog(
				context.game, context.view, tutorialView,
				DialogSequence.Create(
					DialogMessage.Create(
						UnitUtil.CHEF_STAFF_UNIT_DATA_ID, UnitUtil.STAFF_SPRITE_CHEF_THINK,
						UnitSpeechBubble.Position.RIGHT, new StringParamLoc(ScriptLocalization.Tutorial_AngryGuest.Chef01), new StringParamLoc(ScriptLocalization.Tutorial_AngryGuest.Chef02)
					)
				), false
			);
			// The highlight stays up for the whole dialog and is removed only after the dialog
			// coroutine finishes.
			TutorialSubViewController.StopHighlight(tutorialView);
			
			// Changing the room starts a scroll. The loop below waits for it to end so the menu
			// decor slot is in place before the hand points at it.
			context.game.SetCurRoomId(CoreGameSettings.GetSettings().cafeRoomId);
            var roomsView = context.view.GetSubView<RoomsSubView>();
			while (roomsView.roomScroller.isScrolling) {
				yield return null;
			}
			var menuDecorView = context.view.GetDecorSlotView(setting.cafeMenuDecorSlotId);
			// The lambda reads selectableObj when the tap helper asks for it, not at this moment.
			System.Func<MonoBehaviour> getMenuClickButtonFunc = () => menuDecorView.selectableObj;
			var loc_Guide04 = FloatMessage.ToMessage(ScriptLocalization.Tutorial_AngryGuest.Guide03);
			yield return TutorialSubViewController.TapWithHandAndSpeechBubble(
				context.view, tutorialView, getMenuClickButtonFunc,
				loc_Guide04, new TutorialSubViewController.TapHandOptions() { offset = new Vector2(0, 1) },
				new TutorialSubViewController.SpeechBubbleOptions { followOffset = new Vector2(-1f, -3.5f), arrowDir = SpeechBubble.PointerDirection.RIGHT }
			);
			
			// Polls once per frame with no timeout until the cafe menu becomes the front overlay.
			while (!(MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() is CafeMenuView)) {
				yield return null;
			} 
			//tap recipe in list
			var menuView = MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() as CafeMenuView;
			// If ScrollTo returns null, the null-conditional yields a null button instead of
			// throwing.
			System.Func<MonoBehaviour> learnButton = () => menuView.ScrollTo(recipeId)?.button;
			yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, learnButton, default);

            while (!(MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() is CafeMenuRecipeView)) {
				yield return null;
			}
			//done
			var recipeView = MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() as CafeMenuRecipeView;
			// The pause lock is released under the same id it was taken with, and the input lock
			// is released last.
			context.ai.DecPauseLock(TUTORIAL_ID);
			TutorialSubViewController.EndInputLock();
        }
    }
}
