using System;
using System.Collections;
using System.Collections.Generic;
using Miraren.UI.MetaUI;
using Miraren.UI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;
using UnityEngine;
using Object = UnityEngine.Object;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.View.Tutorial
{
    /// <summary>
    /// This is the main controller to display all the tutorial desplay
    /// </summary>
    public static class TutorialSubViewController
    {
        /// <summary>
        /// Selective mode is the input lock: while it is on, input only goes to objects that carry
        /// a SelectiveInputTarget.
        /// </summary>
        public static bool IsInputLocked()
        {
            return SelectiveInputModule.current.isSelectiveMode;
        }

        public static void StartInputLock()
        {
            SelectiveInputModule.current.isSelectiveMode = true;
        }

        public static void EndInputLock()
        {
            SelectiveInputModule.current.isSelectiveMode = false;
        }

        public  static bool IsFullFigureDialogPlaying(TutorialSubView tutorialView)
        {
            return tutorialView.fullSpeechBubble.isDisplayed;
        }

        /// <summary>
        /// Plays each dialog of the sequence in turn, waiting for each bubble to hide before the
        /// next. Only the first entry uses autoSkipIfNow; later ones are always
        /// interruptable.
        /// </summary>
        public static IEnumerator FullFigureDialog(CoreGame game, CoreGameView gameView, TutorialSubView tutorialView, DialogSequence sequence, bool autoSkipIfNow = true)
        {
            for (int i = 0; i < sequence.dialogSequence.Length; i++)
            {
                var curMsg = sequence.dialogSequence[i];
                var speechBubble = ShowFullSpeechBubble(game, gameView, tutorialView, curMsg.unitTemplateId
                                                        , curMsg.overrideSprite, curMsg.messages, curMsg.position, i == 0 ? autoSkipIfNow : true);
                yield return speechBubble.WaitUntilHidden();
            }
        }

        /// <summary>
        /// Display small speech bubble and wait until complete
        /// </summary>
        /// <param name="tutorialView"> view common to all tutorial </param>
        /// <param name="followTransform"> transform to follow <para/> assign null if you want to use previous transform</param>
        /// <param name="bubbleOptions"> speech bubble properties (arrow display, text, text speed)</param>
        /// <returns> IEnumerator to be run in a coroutine </returns>
        public static IEnumerator SmallSpeechBubble(TutorialSubView tutorialView, Transform followTransform, FloatMessage.Message[] messages, SpeechBubbleOptions bubbleOptions = new SpeechBubbleOptions())
        {
            // DisplaySmallSpeechBubble returns null when the view has no small bubble.
            var bubble = DisplaySmallSpeechBubble(tutorialView, followTransform, messages, bubbleOptions);
            yield return bubble.WaitUntilHidden();
        }

        /// <summary>
        /// Display small speech bubble with follow transform
        /// </summary>
        /// <param name="tutorialView">view common to all tutorial</param>
        /// <param name="followTransform">transform to follow <para/> <b>assign null if you want to use previous transform</b></param>
        /// <param name="messages">messages to display</param>
        /// <param name="bubbleOptions"> speech bubble properties (arrow display, text, text speed)</param>
        /// <returns> small speech bubble object</returns>
        public static SpeechBubble DisplaySmallSpeechBubble(TutorialSubView tutorialView, Transform followTransform, FloatMessage.Message[] messages, SpeechBubbleOptions bubbleOptions)
        {
            if (tutorialView.smallSpeechBubble != null)
            {
                tutorialView.smallSpeechBubble.ForceDisplay(messages);
                // A null followTransform keeps the transform set by an earlier call.
                if (followTransform != null)
                    tutorialView.smallSpeechBubble.SetFollowTransform(followTransform, bubbleOptions.followOffset);
                tutorialView.smallSpeechBubble.SetArrowPosition(bubbleOptions.arrowDir);
                return tutorialView.smallSpeechBubble;
            }
            // Returns null when the view has no small speech bubble, so callers that wait on the
            // result must have one set.
            return null;
        }

        public static void StopSmallSpeechBubble(TutorialSubView tutorialView)
        {
            tutorialView.smallSpeechBubble.Hide();
        }

        /// <summary>
        /// Display Arrow 
        /// </summary>
        /// <param name="tutorialView"> view common to all tutorial </param>
        /// <param name="target"> transform to point to </param>
        /// <param name="arrowParent"> transform of parent of arrow (for spawn) <para/>  <b>use global canvas if none</b> </param>
        /// <param name="arrowPos"> arrow position to use </param>
        public static void DisplayArrow(TutorialSubView tutorialView, Transform target, Transform arrowParent = null, TutorialArrow.Position arrowPos = TutorialArrow.Position.Default)
        {
            tutorialView.arrowWidget.SetDisplay(true);
            // Each call takes a new arrow from the pool, so several arrows can be shown at once;
            // StopArrows releases them all.
            var tutorialArrow = tutorialView.arrowPool.Get<TutorialArrow>();
            if (arrowParent != null)
                tutorialArrow.transform.SetParent(arrowParent, false);
            tutorialArrow.transformFollow.SetTarget(target, null);
            // Non-UI targets are tracked through the main camera. For UI targets a camera is only
            // set when their canvas is camera or world space and has a camera; screen space
            // overlay needs none.
            if (target as RectTransform == null)
            {
                tutorialArrow.transformFollow.SetTargetCamera(Camera.main);
            }
            else
            {
                var curCanvas = (target as RectTransform).GetCanvas(raiseCanvasExcp: false);
                if (curCanvas?.renderMode == RenderMode.ScreenSpaceCamera || curCanvas?.renderMode == RenderMode.WorldSpace)
                {
                    if (curCanvas.worldCamera != null)
                        tutorialArrow.transformFollow.SetTargetCamera(curCanvas.worldCamera);
                }
            }
            tutorialArrow.SetPosition(arrowPos);
        }

        public static void StopArrows(TutorialSubView tutorialView)
        {
            tutorialView.arrowPool.ReleaseAll();
            tutorialView.arrowWidget.SetDisplay(false);
        }

        /// <summary>
        /// Display highlight on segrmented part of screen 
        /// </summary>
        /// <param name="tutorialView">view common to all tutorial</param>
        /// <param name="followTransform">transform to follow</param>
        /// <param name="highlightOptions">highlight propoerties (world size, offset, update)</param>
        public static void DisplayHighlight(TutorialSubView tutorialView, Transform followTransform, HighlightOptions highlightOptions = new HighlightOptions())
        {
            // Each call adds a highlight from the pool; StopHighlight releases all of them.
            var followComp = tutorialView.highlightPool.Get<RectTransformFollow>();
            followComp.SetTarget(followTransform, null);
            if (followTransform as RectTransform == null)
            {
                followComp.SetTargetCamera(Camera.main);
            }
            else
            {
                var curCanvas = (followTransform as RectTransform).GetCanvas(raiseCanvasExcp: false);
                if (curCanvas?.renderMode == RenderMode.ScreenSpaceCamera || curCanvas?.renderMode == RenderMode.WorldSpace)
                {
                    if (curCanvas.worldCamera != null)
                        followComp.SetTargetCamera(curCanvas.worldCamera);
                }
            }
            if(highlightOptions.isOverrideWorldSize)
                followComp.SetWorldSize(highlightOptions.overrideWorldSize);
            // With updateEveryFrame false the highlight keeps the first position it gets.
            followComp.isStatic = !highlightOptions.updateEveryFrame;
            followComp.leftMargin = highlightOptions.leftMargin;
            followComp.rightMargin = highlightOptions.rightMargin;
            followComp.topMargin = highlightOptions.topMargin;
            followComp.botMargin = highlightOptions.botMargin;
            tutorialView.highlightWidget.SetDisplay(true);
        }

        public static void StopHighlight(TutorialSubView tutorialView)
        {
            tutorialView.highlightPool.ReleaseAll();
            tutorialView.highlightWidget.SetDisplay(false);
        }

        public static IEnumerator TapWithHandAndSpeechBubble(CoreGameView gameView, TutorialSubView tutorialView, Func<MonoBehaviour> objToClickFunc, FloatMessage.Message message,
                                                             TapHandOptions tapHandOptions = new TapHandOptions(),
                                                             SpeechBubbleOptions bubbleOptions = new SpeechBubbleOptions(), Func<bool> isInterrupt = null)
        {
            // Retries until the target is actually clicked; an interrupt that only comes from the
            // target changing starts a new round with the new target.
            bool isClicked = false;
            while (!isClicked)
            {
                var curToClick = objToClickFunc();
                // A null target ends the wait without a click.
                if (curToClick == null)
                    break;
                tutorialView.smallSpeechBubble.ForceDisplay(message);
                tutorialView.smallSpeechBubble.SetFollowTransform(curToClick.transform, bubbleOptions.followOffset);
                tutorialView.smallSpeechBubble.SetArrowPosition(bubbleOptions.arrowDir);
                // The inner interrupt also fires when objToClickFunc returns a different object,
                // so the hand and bubble move to the new target on the next loop pass.
                yield return TapWithTarget(gameView, tutorialView, curToClick, tutorialView.smallSpeechBubble, true, tapHandOptions, isInterrupt: () => objToClickFunc() != curToClick || isInterrupt?.Invoke() == true,
                                           doneCallback:(isDone)=> isClicked = isDone);
                // Only the caller's own interrupt stops the whole loop; a change of target alone
                // restarts it.
                if (isInterrupt != null && isInterrupt.Invoke())
                    break;
            }

        }
        
        public static IEnumerator TapWithHighlightAndSpeechBubble(CoreGameView gameView, TutorialSubView tutorialView, Func<MonoBehaviour> objToClickFunc, FloatMessage.Message message,
                                                                  HighlightOptions highlightOptions = new HighlightOptions(),
                                                                  SpeechBubbleOptions bubbleOptions = new SpeechBubbleOptions(), Func<bool> isInterrupt = null)
        {
            
            bool isClicked = false;
            while (!isClicked)
            {
                var curToClick = objToClickFunc();
                if (curToClick == null)
                    break;
                tutorialView.smallSpeechBubble.ForceDisplay(message);
                tutorialView.smallSpeechBubble.SetFollowTransform(curToClick.transform, bubbleOptions.followOffset);
                tutorialView.smallSpeechBubble.SetArrowPosition(bubbleOptions.arrowDir);
                // Non-UI targets get the world size override because they have no RectTransform to
                // size the highlight from; UI targets use their own rect. The offset and
                // updateEveryFrame fields of the caller's options are not copied.
                var highlightOptsTmp = new HighlightOptions()
                                       {
                                           isOverrideWorldSize = !(curToClick.transform is RectTransform),
                                           overrideWorldSize = highlightOptions.overrideWorldSize, leftMargin = highlightOptions.leftMargin,
                                           rightMargin = highlightOptions.rightMargin, topMargin = highlightOptions.topMargin, botMargin = highlightOptions.botMargin
                                       };
                // No hand is shown here; the highlight marks the target instead.
                yield return TapWithTarget(gameView, tutorialView, curToClick, tutorialView.smallSpeechBubble, false, isShowHighlight: true, highlightParams: highlightOptsTmp, isInterrupt: () =>
                                           {
                                               var targetObj = objToClickFunc();
                                               if (targetObj == null)
                                               {
                                                   SkyDebug.LogWarning("[TutorialSubViewController].TapWithHighlightAndSpeechBubble targetObj is null Interrupting");    
                                                   return true;
                                               }
                                               // Unity objects compare equal to null once
                                               // destroyed, so this catches a target destroyed
                                               // while waiting.
                                               if (curToClick == null)
                                               {
                                                   SkyDebug.LogWarning("[TutorialSubViewController].TapWithHighlightAndSpeechBubble curToClick is null Interrupting");    
                                                   return true;
                                               }
                                               if (targetObj != curToClick)
                                               {
                                                   SkyDebug.LogWarning("[TutorialSubViewController].TapWithHighlightAndSpeechBubble Interrupting because objects differ");
                                                   return true;
                                               }
                                               if (isInterrupt?.Invoke() == true)
                                               {
                                                   SkyDebug.LogWarning("[TutorialSubViewController].TapWithHighlightAndSpeechBubble Interrupting interrupt function is true");
                                                   return true;
                                               }
                                               return false;
                                           },
                                           doneCallback:(isDone)=> isClicked = isDone);
                // Same as the inner check, the caller's interrupt ends the whole wait, while a
                // target change only restarts it.
                if (isInterrupt != null && isInterrupt.Invoke())
                    break;
            }
        }
        
        /// <summary>
        /// Display Tap hand animation and wait for click to finish
        /// <para/>
        /// <b>NOTE</b> will interrupt when target changes or interrupt function is defined and returns true
        /// </summary>
        /// <param name="tutorialView"> view common to all tutorial </param>
        /// <param name="objToClickFunc"> button object anchor to display hand animation </param>
        /// <param name="tapHandOptions"> tap Hand properties (offset, delay (in seconds), arrow direction) </param>
        /// <returns>  IEnumerator to be run in a coroutine  </returns>
        public static IEnumerator TapWithHand(CoreGameView gameView, TutorialSubView tutorialView, Func<MonoBehaviour> objToClickFunc,
                                              TapHandOptions tapHandOptions = new TapHandOptions(), Func<bool> isInterrupt = null)
        {
            yield return TapAutoRefresh(gameView, tutorialView, objToClickFunc, tapHandOptions: tapHandOptions, isInterrupt: isInterrupt);
        }

        /// <summary>
        /// Assign when tapped on a given object
        /// </summary>
        /// <param name="gameView"> base game view </param>
        /// <param name="tutorialView"> tutorial view </param>
        /// <param name="objToClickFunc"> target object to tap </param>
        /// <param name="tapHandOptions"> tap Hand properties (offset, delay (in seconds), arrow direction) </param>
        /// <param name="isInterrupt"> conditional function to cancel task <para/>  <b>the task is also refreshed when the target object changes</b> </param>
        /// <returns> IEnumerator to be run in a coroutine </returns>
        /// <seealso cref="TutorialSubViewController.TapWithHandAndSpeechBubble"/>
        public static IEnumerator Tap(CoreGameView gameView, TutorialSubView tutorialView, Func<MonoBehaviour> objToClickFunc, TapHandOptions tapHandOptions = new TapHandOptions(),
                                      Func<bool> isInterrupt = null)
        {
            // Same retry pattern as TapWithHandAndSpeechBubble, but with no hand, bubble or
            // highlight: it only routes input to the target and waits for it.
            bool isClicked = false;
            while (!isClicked)
            {
                var curToClick = objToClickFunc();
                if (curToClick == null)
                    break;
                yield return TapWithTarget(gameView, tutorialView, curToClick
                                           , isInterrupt: () => objToClickFunc() != curToClick || isInterrupt?.Invoke() == true, isShowHand: false, tapHandParams: tapHandOptions,
                                                  doneCallback:(isDone)=> isClicked = isDone);
                if (isInterrupt != null && isInterrupt.Invoke())
                    break;
            }
        }

        public static void StopTapping(TutorialSubView tutorialView)
        {
            tutorialView.tapPointer.pointer.Stop();
        }

        /// <summary>
        /// Display Swipping Hand
        /// </summary>
        /// <param name="tutorialView"> view common to all tutorial </param>
        /// <param name="dir"> direction of hand </param>
        /// <param name="localPos"> local pos of hand <para/> <b>use very specific percise position in local coordinates</b> </param>
        public static void DisplaySwipingHand(TutorialSubView tutorialView, RoomData.RoomDir dir, Vector2? localPos = null)
        {
            // The swiping hand is created once and reused until StopSwipingHand destroys it.
            if (tutorialView.SwipingHand == null)
            {
                tutorialView.SwipingHand = tutorialView.swipingHandPrefab.Instantiate();
                tutorialView.SwipingHand.transform.SetParent(tutorialView.tutorialCanvas.transform, false);
            }

            // The default positions are local coordinates on the tutorial canvas; East and South
            // start at x -310 and are mirrored with scale x -1, West and North start at x 310. An
            // unlisted direction leaves the hand where it was.
            switch (dir)
            {
                case RoomData.RoomDir.East:
                    var posLeft = localPos ?? new Vector2(-310, -650);
                    tutorialView.SwipingHand.transform.localPosition = posLeft;
                    tutorialView.SwipingHand.transform.localRotation = Quaternion.identity;
                    tutorialView.SwipingHand.transform.localScale = new Vector3(-1, 1, 1);
                    break;
                case RoomData.RoomDir.West:
                    var posRight = localPos ?? new Vector2(310, -650);
                    tutorialView.SwipingHand.transform.localPosition = posRight;
                    tutorialView.SwipingHand.transform.localRotation = Quaternion.identity;
                    tutorialView.SwipingHand.transform.localScale = new Vector3(1, 1, 1);
                    break;
                case RoomData.RoomDir.North:
                    var posDown = localPos ?? new Vector2(310, -650);
                    tutorialView.SwipingHand.transform.localPosition = posDown;
                    // The rotation is set outright so repeated calls do not add up.
                    tutorialView.SwipingHand.transform.localRotation = Quaternion.Euler(0, 0, -90);
                    tutorialView.SwipingHand.transform.localScale = new Vector3(1, 1, 1);
                    break;
                case RoomData.RoomDir.South:
                    var posUp = localPos ?? new Vector2(-310, -650);
                    tutorialView.SwipingHand.transform.localPosition = posUp;
                    tutorialView.SwipingHand.transform.localRotation = Quaternion.Euler(0, 0, 90);
                    tutorialView.SwipingHand.transform.localScale = new Vector3(-1, 1, 1);
                    break;
                default:
                    break;
            }
        }

        public static void StopSwipingHand(TutorialSubView tutorialView)
        {
            // Setting the reference to null after Destroy lets the next DisplaySwipingHand create
            // a fresh hand.
            if (tutorialView.SwipingHand != null)
            {
                Object.Destroy(tutorialView.SwipingHand);
                tutorialView.SwipingHand = null;
            }
        }

        /// <summary>
        /// Shows the messages before Initialize sets the speaker, sprite and position; returns null
        /// when the view has no full speech bubble.
        /// </summary>
        private static UnitSpeechBubble ShowFullSpeechBubble(CoreGame game, CoreGameView gameView, TutorialSubView tutorialView, string unitTemplateId, SkyAssetSprite overrideSprite,
                                                            FloatMessage.Message[] messages, UnitSpeechBubble.Position position = UnitSpeechBubble.Position.BottomLeft, bool isStartInterruptable = true)
        {
            if (tutorialView.fullSpeechBubble != null)
            {
                tutorialView.fullSpeechBubble.ForceDisplay(messages);
                tutorialView.fullSpeechBubble.Initialize(game, gameView, unitTemplateId, overrideSprite, position, isStartInterruptable);
                return tutorialView.fullSpeechBubble;
            }
            return null;
        }

        /// <summary>
        /// Assign when tapped on a given object and auto refreshes when target object changes
        /// </summary>
        /// <param name="gameView"> base game view </param>
        /// <param name="tutorialView"> tutorial view </param>
        /// <param name="objToClickFunc"> target display function <para/>(<b>function output changes as the target changes for display purpose</b>) </param>
        /// <param name="tapHandOptions"> tap Hand properties (offset, delay (in seconds), arrow direction) </param>
        /// <param name="isInterrupt"> conditional function to cancel task </param>
        /// <returns> IEnumerator to be run in a coroutine </returns>
        /// <seealso cref="TutorialSubViewController.TapWithHand"/>
        /// <seealso cref="TutorialSubViewController.Tap"/>
        private static IEnumerator TapAutoRefresh(CoreGameView gameView, TutorialSubView tutorialView, Func<MonoBehaviour> objToClickFunc, IFloatMessage speechBubble = null
                                        ,TapHandOptions tapHandOptions = new TapHandOptions(), Func<bool> isInterrupt = null, Action<bool> doneCallback = null)
        {
            // Retries while the target changes; doneCallback gets true only if a click ended the
            // loop, false on a null target or caller interrupt.
            bool isClicked = false;
            while (!isClicked)
            {
                var curToClick = objToClickFunc();
                if (curToClick == null)
                    break;
                yield return TapWithTarget(gameView, tutorialView, curToClick, speechBubble,  true, tapHandParams: tapHandOptions, isInterrupt: () => objToClickFunc() != curToClick || isInterrupt?.Invoke() == true, 
                       isShowHighlight: false, doneCallback:(isDone)=> isClicked = isDone);
                if (isInterrupt != null && isInterrupt.Invoke())
                    break;
            }
            // Called after the loop whatever its result, so callers always learn whether the tap
            // happened.
            doneCallback?.Invoke(isClicked);
        }
        
        /// <summary>
        /// Assign when tapped on a given object
        /// </summary>
        /// <param name="gameView"> base game view </param>
        /// <param name="tutorialView"> tutorial view </param>
        /// <param name="objectToClick"> target object to tap </param>
        /// <param name="speechBubble"> speech bubble to be displayed </param>
        /// <param name="isShowHand"> <b>bool </b>whether to display the finger pointer on target object </param>
        /// <param name="tapHandParams"> tap Hand properties (offset, delay (in seconds), arrow direction) </param>
        /// <param name="isShowHighlight"> <b>bool</b> whether to display the highlighting effect for segreating objects </param>
        /// <param name="highlightParams"> highlight properties <para/> (world size, offset, update) </param>
        /// <param name="isInterrupt"> conditional function to cancel task </param>
        /// <returns> IEnumerator to be run in a coroutine </returns>
        /// <seealso cref="TutorialSubViewController.Tap"/>
        private static IEnumerator TapWithTarget( CoreGameView gameView, TutorialSubView tutorialView, MonoBehaviour objectToClick, 
                                IFloatMessage speechBubble = null, bool isShowHand = true, TapHandOptions tapHandParams = new TapHandOptions(), 
                                bool isShowHighlight = false, HighlightOptions highlightParams = new HighlightOptions(), Func<bool> isInterrupt = null, Action<bool> doneCallback = null)
        {
            // Remembers the bubble's own interruptable flag so it can be put back at the end; the
            // bubble is made non-interruptable while waiting so a tap on it cannot dismiss it
            // before the target is pressed.
            var originalInterruptable = true;
            if (speechBubble != null)
            {
                originalInterruptable = speechBubble.GetIsInterruptable();
                speechBubble.SetIsInterruptable(false);
            }
            SkyDebug.Log("[MetaTutorialManager] Setting Input Target");
            var isDone = false;
            Action onClick = () =>
            {
                isDone = true;
                SkyDebug.LogWarning("[TutorialSubViewController].TapWithTarget onClick!");
            };

            // Hold times are kept per object so the original value can be restored after the tap;
            // only the object passed in is ever stored here.
            Dictionary<MonoBehaviour, float> holdTimes = new Dictionary<MonoBehaviour, float>();
            var hold = objectToClick.gameObject.GetComponent<IHoldable>();
            if (hold != null)
            {
                holdTimes.Add(objectToClick, hold.GetHoldTime());
                // Setting the hold time to -1 while the tutorial waits keeps a press on a holdable
                // object from being treated as a hold instead of the tap the tutorial expects.
                hold.SetHoldTime(-1);
            }
            // The SelectiveInputTarget marks this object as the one that still receives input
            // while SelectiveInputModule is in selective mode; it is destroyed again once the wait
            // ends, whether by click or interrupt.
            var inputTgt = objectToClick.gameObject.AddComponent<SelectiveInputTarget>();
            inputTgt.SetOnClick(onClick);

            // Waits one frame after adding the input target before showing the hand or highlight,
            // so both appear only once the target is set up.
            yield return null;
            if (isShowHand)
            {
                DisplayTapPointer(gameView, tutorialView, objectToClick.transform, tapHandParams);
            }
            if (isShowHighlight)
            {
                DisplayHighlight(tutorialView, objectToClick.transform, highlightParams);
            }
            // Loops until the click callback sets isDone or isInterrupt returns true; with no
            // interrupt function this waits for the click only.
            while (!isDone)
            {
                if (isInterrupt != null && isInterrupt.Invoke())
                {
                    SkyDebug.LogWarning("[TutorialSubViewController].TapWithTarget Interrupting");
                    break;
                }

                yield return null;
            }
            // Cleanup runs in the same order for click and interrupt: input target, then hand,
            // then highlight, then hold time, then bubble.
            UnityEngine.Object.Destroy(inputTgt);
            SkyDebug.Log("[MetaTutorialManager] Destroying Input Target");
            if (isShowHand)
                StopTapping(tutorialView);
            if (isShowHighlight)
                StopHighlight(tutorialView);
            // The IHoldable is fetched again because the component could have been removed while
            // waiting; the stored hold time is only restored if it is still present.
            if (holdTimes.ContainsKey(objectToClick))
            {
                hold = objectToClick.gameObject.GetComponent<IHoldable>();
                if (hold != null)
                {
                    hold.SetHoldTime(holdTimes[objectToClick]);
                }
            }

            // The bubble is hidden before its interruptable flag is restored, so the restored flag
            // never applies to this wait.
            if (speechBubble != null)
            {
                speechBubble.Hide();
                speechBubble.SetIsInterruptable(originalInterruptable);
            }
            // doneCallback receives true only on a real click and false when interrupted; callers
            // use this to decide whether to retry the loop.
            if(doneCallback != null)
                doneCallback(isDone);

        }

        private static void DisplayTapPointer(CoreGameView gameView, TutorialSubView tutorialView, Transform tapTarget, TapHandOptions tapHandParams = new TapHandOptions())
        {
            GameObject objToTap = null;
            // The parent option wins; otherwise a UI target uses its canvas, and anything else
            // uses the game's UI parent.
            if (tapHandParams.parent != null)
            {
                objToTap = tapHandParams.parent.gameObject;
            }
            else
            {
                if (tapTarget as RectTransform != null)
                    objToTap = (tapTarget as RectTransform).GetCanvas(raiseCanvasExcp: false).gameObject;
                if (objToTap == null)
                {
                    objToTap = gameView.uiParent.gameObject;
                }
            }
            if (objToTap != null)
            {
                // An inactive parent would hide the pointer, so reparenting waits in a coroutine
                // until it becomes active; any earlier wait is stopped first so only one is
                // running.
                if (objToTap.activeInHierarchy)
                {
                    tutorialView.tapPointer.pointer.transform.SetParent(objToTap.transform, false);
                    ResetTapPointerScale(tutorialView);
                }
                else
                {
                    if (tutorialView.tapPointer.waitForTapTargetActiveCoroutine != null)
                        tutorialView.tapPointer.StopCoroutine(tutorialView.tapPointer.waitForTapTargetActiveCoroutine);
                    tutorialView.tapPointer.waitForTapTargetActiveCoroutine = tutorialView.tapPointer.StartCoroutine(WaitForTapTargetActive(tutorialView, objToTap));
                }
            }
            // TapPos is called at once even when reparenting is deferred.
            tutorialView.tapPointer.pointer.TapPos(tapTarget, tapHandParams.offset, tapHandParams.delayTime, tapHandParams.pointerDir);
        }

        private static IEnumerator WaitForTapTargetActive(TutorialSubView tutorialView, GameObject target)
        {
            while (!target.activeInHierarchy)
            {
                yield return null;
            }
            tutorialView.tapPointer.pointer.transform.SetParent(target.transform, false);
            // Made the last sibling so it draws above the other children of the new parent.
            tutorialView.tapPointer.pointer.transform.SetAsLastSibling();
            ResetTapPointerScale(tutorialView);
        }

        private static void ResetTapPointerScale(TutorialSubView tutorialView)
        {
            // The pointer is enabled and its scale reset to one after reparenting.
            tutorialView.tapPointer.pointer.enabled = true;
            tutorialView.tapPointer.pointer.transform.localScale = Vector3.one;
        }

        public struct TapHandOptions
        {
            /// <summary>
            /// Time to display the arrow (Tap should display for a bit more)
            /// </summary>
            public float delayTime;
            /// <summary>
            /// offset of finger tap position
            /// </summary>
            public Vector2 offset;
            /// <summary>
            /// direction of finger tap position 
            /// </summary>
            public TutorialPointer.PointOrientation pointerDir;
            /// <summary>
            /// parent to display it (recommend to be one above the given target)
            /// </summary>
            public Transform parent;
        }

        public struct SpeechBubbleOptions
        {
            /// <summary>
            /// offset to display speech bubble, based on anchor selection of previous function
            /// </summary>
            public Vector2 followOffset;
            /// <summary>
            /// direction of arrow to point towards the target in speech bubble 
            /// </summary>
            public SpeechBubble.PointerDirection arrowDir;
        }

        public struct HighlightOptions
        {
            /// <summary>
            /// Flag to use transform update position each frame (useful for object that might change position)
            /// </summary>
            public bool updateEveryFrame;
            
            /// <summary>
            ///  flag to override the size of element for segregation (use world size, not canvas size for 3d object)
            /// </summary>
            public bool isOverrideWorldSize;
            /// <summary>
            /// size of element for segregation (use world size, not canvas size for 3d object)
            /// </summary>
            public Vector2 overrideWorldSize;
            /// <summary>
            /// offset from target to display segregation
            /// </summary>
            public Vector2 offset;
            public float leftMargin;
            public float rightMargin;
            public float topMargin;
            public float botMargin;
        }
    }
}
