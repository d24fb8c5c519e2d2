/*
 * Drives tutorial guidance on a TutorialView: a speech dialog that steps through a dialog
 * sequence, an animated hand pointer that taps or drags toward game objects, and a highlight that
 * follows a transform. Input locking and drag processing are flags on
 * SelectiveInputModule.current, not state stored on the view. The view holds the shared objects
 * InputTargets, HandPointer, HandPointerTarget, SpeechDialog and Highlight, each created on first
 * use and reused afterwards. The dialog and hand coroutines register their targets as
 * SelectiveInputTarget components while they run, and destroy those components when they finish.
 */
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using Miraren.View;
using System;
using System.Collections;
using System.Collections.Generic;
using Miraren.Util;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Miraren.AdorableGarden.View
{
    ///
    /// Extension methods for Tutorial View.
    ///
    public static partial class TutorialViewExt
    {
        #region Structs
        public partial struct Placement
        {
            /// <summary>
            /// Offset added to the hand's local position after the hand is moved onto its target.
            /// </summary>
            public Vector2 localPos;
            /// <summary>
            /// Z rotation of the hand in degrees. Angles that normalize to more than 180 also
            /// mirror the hand on x.
            /// </summary>
            public float zRot;

            public Placement(Vector2 localPos = default, float zRot = default)
            {
                this.localPos = localPos;
                this.zRot = zRot;
            }
        }

        /// <summary>
        /// Copied onto the pooled follower by DisplayHighlight. The default value gives a static
        /// highlight with zero margins and no size override.
        /// </summary>
        public struct HighlightOptions
        {
            public bool updateEveryFrame;
            /// <summary>
            /// When false, overrideWorldSize is ignored.
            /// </summary>
            public bool isOverrideWorldSize;
            public Vector2 overrideWorldSize;
            public Vector2 offset;
            public float leftMargin;
            public float rightMargin;
            public float topMargin;
            public float botMargin;
        }
        #endregion

        #region Input Lock Methods
        /// <summary>
        /// Reads the selective mode flag of SelectiveInputModule.current, so the result is the same
        /// for every view.
        /// </summary>
        public static bool IsInputLocked(this TutorialView view)
        {
            return SelectiveInputModule.current.isSelectiveMode;
        }

        public static void StartInputLock(this TutorialView view)
        {
            SelectiveInputModule.current.isSelectiveMode = true;
        }

        public static void EndInputLock(this TutorialView view)
        {
            SelectiveInputModule.current.isSelectiveMode = false;
        }

        /// <summary>
        /// ShowDraggingHand turns this on while it runs and then restores the value it saw at the
        /// start.
        /// </summary>
        public static bool GetIsCanDrag(this TutorialView view)
        {
            return SelectiveInputModule.current.isProcessDrag;
        }

        public static void SetIsCanDrag(this TutorialView view, bool isCanDrag)
        {
            SelectiveInputModule.current.isProcessDrag = isCanDrag;
        }

        /// <summary>
        /// Gets or adds a SelectiveInputTarget on the target and records it in InputTargets,
        /// creating the list on first use. A repeated call for the same object returns the same
        /// component without adding a duplicate entry. A null target adds nothing and returns null.
        /// </summary>
        public static SelectiveInputTarget AddInputTarget(this TutorialView view, MonoBehaviour target)
        {
            if (target != null)
            {
                if (view.InputTargets == null)
                {
                    view.InputTargets = new List<SelectiveInputTarget>();
                }
                var selectiveInputTarget = target.GetOrAddComponent<SelectiveInputTarget>();
                if (!view.InputTargets.Contains(selectiveInputTarget))
                {
                    view.InputTargets.Add(selectiveInputTarget);
                }
                return selectiveInputTarget;
            }
            return null;
        }

        /// <summary>
        /// Undoes AddInputTarget by dropping the component from the list and destroying it. Unity
        /// defers the actual destruction to the end of the frame.
        /// </summary>
        public static void RemoveInputTarget(this TutorialView view, MonoBehaviour target)
        {
            if (target != null)
            {
                var selectiveInputTarget = target.GetComponent<SelectiveInputTarget>();
                if (view.InputTargets?.Contains(selectiveInputTarget) == true)
                {
                    view.InputTargets.Remove(selectiveInputTarget);
                }
                if (selectiveInputTarget != null)
                {
                    UnityEngine.Object.Destroy(selectiveInputTarget);
                }
            }
        }

        /// <summary>
        /// Destroys the hand's target and every recorded target, then empties the list.
        /// </summary>
        public static void ClearAllInputTargets(this TutorialView view)
        {
            if (view.HandPointerTarget != null)
            {
                UnityEngine.Object.Destroy(view.HandPointerTarget);
                // Nulling the reference stops a later SetHandTarget from trying to remove the
                // destroyed component again.
                view.HandPointerTarget = null;
            }

            if (view.InputTargets != null)
            {
                foreach (var target in view.InputTargets)
                {
                    if (target != null)
                    {
                        UnityEngine.Object.Destroy(target);
                    }
                }
                view.InputTargets.Clear();
            }
        }
        #endregion

        #region SpeechDialog Methods
        /// <summary>
        /// Returns false when no dialog has been created yet.
        /// </summary>
        public static bool IsSpeechDialogDisplayed(this TutorialView view)
        {
            return view.SpeechDialog?.IsDisplayed == true;
        }

        public static UISpeechDialog GetSpeechDialog(this TutorialView view)
        {
            return view.SpeechDialog;
        }

        /// <summary>
        /// Coroutine that shows each message of the sequence in order. It waits until the dialog is
        /// hidden, unloads it, and then shows the next message. The dialog is created under
        /// anchorSpeechDialog on the first call and kept on the view.
        /// </summary>
        public static IEnumerator ShowSpeechDialog(this TutorialView view, BaseGame game, BaseGameView gameView, DialogSequence dialogSequence, bool isInteractable = true)
        {
            if (view.SpeechDialog == null)
            {
                view.SpeechDialog = view.anchorSpeechDialog.AddOrGetChild<UISpeechDialog>();
            }

            // An interactable dialog registers its next button as an input target. Otherwise any
            // earlier registration of that button is removed and its component destroyed.
            if (isInteractable)
            {
                view.AddInputTarget(view.SpeechDialog.nextButton);
            }
            else
            {
                view.RemoveInputTarget(view.SpeechDialog.nextButton);
            }

            // Loop through messages list to construct speech dialog.
            foreach (var dialogMessage in dialogSequence.messages)
            {
                // Each message is given the game and game view before it is displayed, together
                // with its own icon action and icon position.
                dialogMessage.game = game;
                dialogMessage.gameView = gameView;
                view.SpeechDialog.SetIcon(dialogMessage.setIconAction);
                view.SpeechDialog.SetIconPosition(dialogMessage.iconPos);
                view.SpeechDialog.SetIsInteractable(isInteractable);
                view.SpeechDialog.Show(dialogMessage.messages);
                // Resumes only once the dialog reports it is hidden, for example after
                // HideSpeechDialog.
                yield return view.SpeechDialog.WaitUntilHidden();
                view.SpeechDialog.Unload();
            }

            // The next button is unregistered after the last message in both modes. For an empty
            // sequence the loop is skipped and this runs at once.
            view.RemoveInputTarget(view.SpeechDialog.nextButton);

            yield return null;
        }

        public static void HideSpeechDialog(this TutorialView view)
        {
            view.SpeechDialog?.Hide();
        }
        #endregion

        #region Hand Pointer Methods
        public static bool IsHandDisplayed(this TutorialView view)
        {
            return view.HandPointer != null && view.HandPointer.gameObject.activeSelf;
        }

        /// <summary>
        /// Shows the hand and calls targetFunc again every frame, so the hand follows a target that
        /// moves or changes. The loop ends on a click, a null target, or isInterrupt returning
        /// true. doneCallback receives true only for a click, and the hand then plays its hide
        /// animation.
        /// </summary>
        public static IEnumerator ShowTappingHand(this TutorialView view, BaseGame game, BaseGameView gameView, Func<MonoBehaviour> targetFunc, Placement placement = default, Camera overrideCamera = null, Func<bool> isInterrupt = null, Action<bool> doneCallback = null)
        {
            view.HandPointer = GetOrCreateHand(view, placement);
            view.HandPointer.SetTrigger("Display");
            var isClicked = false;

            // isClicked is set by the click callback and is only checked here, once per frame.
            while (!isClicked)
            {
                var target = targetFunc.Invoke();

                if (target == null)
                {
                    break;
                }

                var oldHandTargetInput = view.HandPointerTarget;
                var newHandTargetInput = SetHandTarget(view, target);

                // A click handler is attached only when the target component changes, not on every
                // frame.
                if (oldHandTargetInput != newHandTargetInput)
                {
                    newHandTargetInput.SetOnClick(() => isClicked = true);
                }

                // UI coords and axes need to be converted.
                var behaviourWorldPos = GetBehaviorWorldPosInTutorialView(view, gameView, target, overrideCamera);
                view.HandPointer.transform.position = behaviourWorldPos;
                view.HandPointer.transform.localPosition += (Vector3)placement.localPos;

                if (isInterrupt?.Invoke() == true)
                {
                    break;
                }
                yield return null;
            }

            // Passing null removes and destroys the component that was added to the last target.
            SetHandTarget(view, null);
            doneCallback?.Invoke(isClicked);
            yield return HideHand(view);
        }

        /// <summary>
        /// Coroutine that shows a looping drag animation from the start target to the end target
        /// until the player completes a drag on the start target. Drag processing is enabled while
        /// it runs and the previous setting is restored at the end.
        /// </summary>
        public static IEnumerator ShowDraggingHand(this TutorialView view, BaseGame game, BaseGameView gameView, Func<MonoBehaviour> startFunc, Func<MonoBehaviour> endFunc, Placement placement = default, Camera overrideCamera = null, Func<bool> isInterrupt = null, Func<bool> isCanDragDone = null, Action<bool> doneCallback = null)
        {
            view.HandPointer = GetOrCreateHand(view, placement);
            var oldIsCanDrag = view.GetIsCanDrag();
            view.SetIsCanDrag(true);

            // 0 means waiting for a drag, with the animation playing. 1 means a drag has begun on
            // the start target, so the animation stops and the hand hides. 2 means the drag has
            // ended. The drag callbacks change this value.
            int dragStatus = 0;
            Coroutine handDragCoroutine = null;
            Coroutine handHideCoroutine = null;

            while (dragStatus != 2)
            {
                if (dragStatus == 0)
                {
                    // Set the hand animation target.
                    MonoBehaviour startTarget = startFunc.Invoke();
                    if (startTarget == null)
                    {
                        global::SkyDebug.LogWarning("[TutorialViewExt].ShowDraggingHand Start MonoBehaviour is null");
                        break;
                    }
                    var oldHandTargetInput = view.HandPointerTarget;
                    var newHandTargetInput = SetHandTarget(view, startTarget);

                    // Set drag callbacks.
                    if (oldHandTargetInput != newHandTargetInput)
                    {
                        // When the start target changes, the old target's drag callbacks are
                        // cleared so that a drag on it no longer changes dragStatus.
                        oldHandTargetInput?.SetOnBeginDragCallback(null);
                        oldHandTargetInput?.SetOnEndDragCallback(null);
                        newHandTargetInput.SetOnBeginDragCallback((eventData) => { global::SkyDebug.Log("[TutorialViewExt].ShowDraggingHand <color=red>Drag Start</color>"); dragStatus = 1; });
                        newHandTargetInput.SetOnEndDragCallback((eventData) => { global::SkyDebug.Log("[TutorialViewExt].ShowDraggingHand <color=green>Drag End</color>"); dragStatus = 2; });
                    }

                    // Start the animation.
                    if (handHideCoroutine != null)
                    {
                        // Cancels a hide left over from a rejected drag so the animation can
                        // restart.
                        view.StopCoroutine(handHideCoroutine);
                        handHideCoroutine = null;
                    }
                    // The animation is started once and keeps looping while the status stays 0.
                    if (handDragCoroutine == null)
                    {
                        handDragCoroutine = view.StartCoroutine(AnimateDraggingHand(view, game, gameView, overrideCamera, startFunc, endFunc));
                    }
                }
                else
                {
                    // Stop dragging animation.
                    if (handDragCoroutine != null)
                    {
                        view.StopCoroutine(handDragCoroutine);
                        handDragCoroutine = null;
                    }
                    // The hide is started once per drag instead of on every frame.
                    if (handHideCoroutine == null)
                    {
                        handHideCoroutine = view.StartCoroutine(view.HideHand());
                    }

                    // Complete the drag.
                    if (dragStatus == 2)
                    {
                        // Drag done.
                        if (isCanDragDone == null || isCanDragDone())
                        {
                            // The drag counts as done when isCanDragDone is missing or returns
                            // true. Otherwise the status goes back to 0, and the animation
                            // restarts on the next pass.
                            break;
                        }

                        // Continue drag animate.
                        dragStatus = 0;
                    }
                }

                if (isInterrupt?.Invoke() == true)
                {
                    break;
                }
                yield return null;
            }

            // The animation is still running here when the loop left through a null start target
            // or an interrupt while the status was 0.
            if (handDragCoroutine != null)
            {
                view.StopCoroutine(handDragCoroutine);
                handDragCoroutine = null;
            }
            view.SetIsCanDrag(oldIsCanDrag);
            SetHandTarget(view, null);
            // True only when the loop ended with an accepted drag. A null start target or an
            // interrupt gives false, including an interrupt right after a rejected drag, because
            // the status has already been reset to 0.
            doneCallback?.Invoke(dragStatus == 2);
            yield return HideHand(view);
        }

        /// <summary>
        /// Hides the hand at once, without the hide animation, and destroys its target component.
        /// </summary>
        public static void StopHand(this TutorialView view)
        {
            if (view.HandPointer == null)
            {
                return;
            }
            view.HandPointer.gameObject.SetActive(false);
            SetHandTarget(view, null);
        }

        // Hide the handpointer using animation, then disable the obj.
        private static IEnumerator HideHand(this TutorialView view)
        {
            if (view.HandPointer == null)
            {
                yield break;
            }
            if (view.HandPointer.gameObject.activeSelf)
            {
                view.HandPointer.SetTrigger("Hide");
                // Waits for an animator state tagged IsHidden before deactivating. The wait also
                // ends early if something else deactivates the hand in the meantime, such as
                // StopHand.
                while (view.HandPointer.gameObject.activeSelf && !view.HandPointer.IsAnimStateTag("IsHidden"))
                {
                    yield return null;
                }
                view.HandPointer.gameObject.SetActive(false);
            }
        }

        // Create a hand if it doesnt exist. Set Hand Properties.
        private static Animator GetOrCreateHand(TutorialView view, Placement placement)
        {
            // The hand is instantiated only once. Later calls reactivate the same Animator and
            // reapply the rotation and flip.
            var handPointer = view.HandPointer;

            // handPointer does not exist - create one.
            if (handPointer == null)
            {
                handPointer = view.handPointerPrefab.Instantiate<Animator>();
                // Passing false keeps the prefab's local transform values relative to the canvas.
                handPointer.transform.SetParent(view.canvas.transform, false);
            }

            handPointer.gameObject.SetActive(true);

            // Change animation direction based on the rotation given.
            handPointer.transform.localRotation = Quaternion.Euler(0, 0, placement.zRot);
            // Maps the angle into 0 to 360 so that the flip test works for negative and large
            // angles. For example, -90 becomes 270 and 450 becomes 90.
            float normalizedZRot = placement.zRot;
            if (normalizedZRot < 0) // normalize negative values to positive values.
            {
                normalizedZRot = 360 - (Mathf.Abs(normalizedZRot) % 360);
            }
            else
            {
                normalizedZRot = normalizedZRot % 360;
            }
            // Angles above 180 mirror the hand on x while keeping the y and z scale. For example,
            // 270 flips the hand and 90 does not.
            var shouldFlipX = normalizedZRot > 180;
            handPointer.transform.localScale = new Vector3(shouldFlipX ? -1 : 1, handPointer.transform.localScale.y, handPointer.transform.localScale.z);

            return handPointer;
        }

        // Used for moving the HandPointer to target.
        private static Vector3 GetBehaviorWorldPosInTutorialView(TutorialView view, BaseGameView gameView, MonoBehaviour target, Camera overrideCamera = null)
        {
            // Projects the target's world position to the screen with the camera that renders the
            // target, then back into world space with the canvas camera. The camera is the first
            // non-null of overrideCamera, the target's own camera, the game view's CameraSubView
            // camera and Camera.main. A null target gives the origin.
            if (target == null)
            {
                return Vector2.zero;
            }

            var targetCamera = overrideCamera;
            if (targetCamera == null)
            {
                targetCamera = target.GetCamera();
                if (targetCamera == null)
                {
                    targetCamera = gameView.GetSubView<CameraSubView>().targetCamera;
                    if (targetCamera == null)
                    {
                        targetCamera = Camera.main;
                    }
                }
            }

            // The screen point's z, the target's depth from its own camera, becomes the distance
            // from the canvas camera in ScreenToWorldPoint. With no camera at all, the point falls
            // back to the bottom-left screen corner.
            var targetScreenPoint = targetCamera?.WorldToScreenPoint(target.transform.position) ?? Vector3.zero;
            var tutorialViewWorldPt = view.canvas.worldCamera.ScreenToWorldPoint(targetScreenPoint);
            return tutorialViewWorldPt;
        }

        /// <summary>
        /// Makes target the single hand target by registering it and, when it differs from the
        /// previous one, removing and destroying the previous component. A null target just clears
        /// the previous one, because AddInputTarget returns null for it.
        /// </summary>
        private static SelectiveInputTarget SetHandTarget(TutorialView view, MonoBehaviour target)
        {
            var newTarget = view.AddInputTarget(target);
            if (view.HandPointerTarget != newTarget)
            {
                view.RemoveInputTarget(view.HandPointerTarget);
                view.HandPointerTarget = newTarget;
            }
            return newTarget;
        }

        /// <summary>
        /// Endless loop, ended only when ShowDraggingHand stops this coroutine. Each pass holds the
        /// hand on the start target until the animator enters the state tagged IsInDrag, pauses 0.2
        /// s, slides to the end target over 0.5 s, pauses again, then releases the drag pose and
        /// waits for IsHidden.
        /// </summary>
        private static IEnumerator AnimateDraggingHand(TutorialView view, BaseGame game, BaseGameView gameView, Camera overrideCamera, Func<MonoBehaviour> startFunc, Func<MonoBehaviour> endFunc)
        {
            const float movementTime = 0.5f;

            // looped dragging animation.
            while(true)
            {
#pragma warning disable RCS1163
                view.HandPointer.SetTrigger("Display");
                view.HandPointer.SetBool("IsInDrag", true);
                while (!view.HandPointer.IsAnimStateTag("IsInDrag"))
                {
                    // UI coords and axes need to be converted.
                    var behaviourWorldPos = GetBehaviorWorldPosInTutorialView(view, gameView, startFunc.Invoke(), overrideCamera);
                    view.HandPointer.transform.position = behaviourWorldPos;
                    yield return null;
                }
#pragma warning restore RCS1163

                yield return new WaitForSeconds(0.2f);

                float time = 0;
                // Time advances by fixedDeltaTime after each WaitForFixedUpdate, and both ends are
                // read again on every step so that moving targets are tracked. With a
                // fixedDeltaTime of 0.02, the slide takes about 25 steps, with t going 0, 0.04 and
                // so on up to 0.96.
                while (time < movementTime)
                {
                    var startTargetWorldPt = GetBehaviorWorldPosInTutorialView(view, gameView, startFunc.Invoke(), overrideCamera);
                    var endTargetWorldPt = GetBehaviorWorldPosInTutorialView(view, gameView, endFunc.Invoke(), overrideCamera);

                    // Change the hand position.
                    var lerpPos = Vector3.Lerp(startTargetWorldPt, endTargetWorldPt, time / movementTime);
                    view.HandPointer.transform.position = lerpPos;

                    yield return new WaitForFixedUpdate();
                    time += Time.fixedDeltaTime;
                }

                yield return new WaitForSeconds(0.2f);

                view.HandPointer.SetBool("IsInDrag", false);

#pragma warning disable RCS1163
                yield return view.HandPointer.WaitForAnimStateTag("IsHidden");
#pragma warning restore RCS1163
            }
        }
        #endregion

        #region Highlight Methods
        /// <summary>
        /// Takes one follower from the highlight pool per call, so repeated calls add highlights
        /// until StopHighlight releases them all. The widget is created under anchorHighlight on
        /// first use.
        /// </summary>
        public static void DisplayHighlight(this TutorialView view, Transform followTransform, HighlightOptions highlightOptions = default)
        {
            if (view.Highlight == null)
            {
                view.Highlight = view.anchorHighlight.AddOrGetChild<TutorialHighlightWidget>();
            }
            var rectTransformFollow = view.Highlight.highlightPool.Get<RectTransformFollow>();
            rectTransformFollow.SetTarget(followTransform);
            // The depth is reset to 5 on every call and raised only for a canvas that has its own
            // camera.
            view.Highlight.cam.depth = 5; // This will overwrite the depth of the highlight cam transform.

            // A UI target adopts its canvas camera only when the canvas is world space or screen
            // space camera and has a camera assigned. For overlay canvases no target camera is set
            // here, and non-UI transforms are projected with Camera.main.
            if (followTransform is RectTransform rt)
            {
                // The highlight will always match UI element to the main screen. If it is a world UI, set the main camera to match it. 
                var canvas = rt.GetCanvas();
                if (canvas != null && (canvas.renderMode == RenderMode.WorldSpace || canvas.renderMode == RenderMode.ScreenSpaceCamera))
                {
                    if (canvas.worldCamera != null)
                    {
                        rectTransformFollow.SetTargetCamera(canvas.worldCamera);
                        // If worldUI is using a camera that has a > depth than normal cams, then also set highlight cam to override. We need to match the z proj as its still in scene.
                        view.Highlight.cam.depth = canvas.worldCamera.depth + 1;
                    }
                }
            }
            else
            {
                rectTransformFollow.SetTargetCamera(Camera.main);
            }

            if (highlightOptions.isOverrideWorldSize)
            {
                rectTransformFollow.SetWorldSize(highlightOptions.overrideWorldSize);
            }

            // This is the inverse of updateEveryFrame, so the default options make the highlight
            // static.
            rectTransformFollow.isStatic = !highlightOptions.updateEveryFrame;
            view.Highlight.widget.SetDisplay(true);
            rectTransformFollow.leftMargin = highlightOptions.leftMargin;
            rectTransformFollow.rightMargin = highlightOptions.rightMargin;
            rectTransformFollow.topMargin = highlightOptions.topMargin;
            rectTransformFollow.botMargin = highlightOptions.botMargin;

        }

        /// <summary>
        /// Releases every pooled follower and hides the widget. Does nothing if no highlight was
        /// ever shown.
        /// </summary>
        public static void StopHighlight(this TutorialView view)
        {
            if (view.Highlight != null)
            {
                view.Highlight.highlightPool.ReleaseAll();
                view.Highlight.widget.SetDisplay(false);
            }
        }

        #endregion

    }
}
