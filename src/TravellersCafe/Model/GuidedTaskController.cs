/*
 * Base for guided task controllers, plus a registry that maps each GuidedTask subtype to its
 * controller type. Each controller is created once on first request and then shared by every task
 * of that type. Subclasses supply per-tick progress checks, localized descriptions and optional
 * icons, and may override HandleGoTo with a guiding coroutine. GoTo and StopCurrentGoTo keep at
 * most one guide running, storing the coroutine and its task on the HUD guided task button, which
 * also hosts the coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;
using Miraren.Util;
using UnityEngine;

namespace Miraren.TravellersCafe.Model {
    public abstract class GuidedTaskController {
        /// <summary>
        /// Seconds each guide step waits for the player. Subclasses measure it by summing
        /// Time.deltaTime.
        /// </summary>
        public const float GuideDuration = 10f;

        // key: GuidedTask type
        // value: GuidedTaskController type
        private static Dictionary<Type, Type> taskTypeToControllerType = new Dictionary<Type, Type> {
		    { typeof(GuidedTaskBuildDecor), typeof(GuidedTaskBuildDecorController) },
		    { typeof(GuidedTaskHireStaff), typeof(GuidedTaskHireStaffController) },
            { typeof(GuidedTaskUnlockRecipe), typeof(GuidedTaskUnlockRecipeController) },
            { typeof(GuidedTaskUnlockRoom), typeof(GuidedTaskUnlockRoomController) },
            { typeof(GuidedTaskCompleteDecorSet), typeof(GuidedTaskCompleteDecorSetController) },
            { typeof(GuidedTaskStory), typeof(GuidedTaskStoryController) },
        };

        /// <summary>
        /// Filled lazily. Because one instance serves every task of a type, controllers take the
        /// task as an argument instead of holding it.
        /// </summary>
        private static Dictionary<Type, GuidedTaskController> controllers = new Dictionary<Type, GuidedTaskController>();

        protected static Color DescSpecialColor = Color.red;

        public abstract void OnUpdate10FPS(GuidedTask guidedTask, GameLogicContext context);
        public abstract StringParamLoc GetDescription(CoreGame game, GuidedTask guidedTask, bool isShortDesc = false);
        public virtual void SetIcon(CoreGame game, CoreGameView gameView, GuidedTask guidedTask, UIAnchor anchor, SkyAssetPrefab iconPrefab = null) { }

        public virtual bool IsSupportInfoButton(GuidedTask guidedTask) => false;
        public virtual void OnInfoButtonClick(CoreGame game, CoreGameView gameView, GuidedTask guidedTask) { }

        /// <summary>
        /// Default rule: for example, progress 1 with maxProgress 1 counts as complete.
        /// </summary>
        public virtual bool IsComplete(GuidedTask guidedTask, CoreGame game) {
            return guidedTask.progress >= guidedTask.maxProgress;
        }

        /// <summary>
        /// Cancelling first keeps a single guide alive. The new coroutine is started on the button,
        /// and its handle and task are stored there so StopCurrentGoTo can find them later.
        /// </summary>
        public void GoTo(CoreGame game, CoreGameView gameView, GuidedTask guidedTask) {
            StopCurrentGoTo(game, gameView); // Cancel last going to task

            var button = gameView.GetSubView<HeadsUpDisplaySubView>().guidedTaskButton;
            button.RunningGuideTask = guidedTask;
            button.RunningGuide = button.StartCoroutine(HandleGoTo(game, gameView, guidedTask));
        }

        protected void StopCurrentGoTo(CoreGame game, CoreGameView gameView) {
            var button = gameView.GetSubView<HeadsUpDisplaySubView>().guidedTaskButton;
            // HandleStopGoto runs before StopCoroutine so that arrows are cleared. Both fields are
            // then reset to null, so a second call does nothing.
            if (button.RunningGuide != null) {                
                HandleStopGoto(game, gameView, button.RunningGuideTask);
                button.StopCoroutine(button.RunningGuide);
                button.RunningGuideTask = null;
                button.RunningGuide = null;
            }
        }

        protected virtual void HandleStopGoto(CoreGame game, CoreGameView gameView, GuidedTask guidedTask) { }
        protected virtual IEnumerator HandleGoTo(CoreGame game, CoreGameView gameView, GuidedTask guidedTask) { yield break; }

        /// <summary>
        /// A null task returns null. Activator.CreateInstance needs a public parameterless
        /// constructor on each registered controller type.
        /// </summary>
        public static GuidedTaskController GetGuidedTaskController(GuidedTask guidedTask) {
            if (guidedTask == null) return null;

            Type taskType = guidedTask.GetType();
            if (!controllers.ContainsKey(taskType)) {
                GuidedTaskController controller = Activator.CreateInstance(taskTypeToControllerType[taskType]) as GuidedTaskController;
                controllers.Add(taskType, controller);
            }

            return controllers[taskType];
        }
    }
}
