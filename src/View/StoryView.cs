/*
 * The entry point game code uses to play stories. Each public method hands this view and its
 * arguments straight to the static StoryViewExt, which does the work. The two public fields hold
 * the speech dialog's anchor and the current dialog. Awake makes sure an anchor exists before any
 * story is shown, and the destroyWhenFinished overload clears the dialog field once its sequence
 * ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using UnityEngine;

namespace Miraren.View
{
    /// <summary>
    /// Plays stories over the game: the speech dialog, cutscene screens, letters, choices and the
    /// skip button (StoryViewExt).
    /// </summary>
    public class StoryView : MonoBehaviour
    {
        public UIAnchor anchorStorySpeechDialog;
        public UISpeechDialog SpeechDialog;

        /// <summary>
        /// Makes the speech dialog's anchor its prefab would hold and does not.
        /// </summary>
        void Awake()
        {
            // An anchor assigned in the scene or prefab is kept; an anchor is made only when none
            // is assigned.
            if (anchorStorySpeechDialog == null)
            {
                // A new GameObject starts at the scene root, so it is moved under this view.
                // SetParent with false keeps its local position, rotation and scale as they are.
                anchorStorySpeechDialog = new GameObject("AnchorStorySpeechDialog").AddComponent<UIAnchor>();
                anchorStorySpeechDialog.transform.SetParent(transform, false);
            }
        }

        /// <summary>
        /// A call with a single bool after dialogSequence binds to this overload, because C#
        /// prefers the candidate that needs no default filled in. That bool is therefore
        /// isInteractable. destroyWhenFinished is reached only by passing two bools or by naming
        /// it.
        /// </summary>
        public IEnumerator ShowSpeechDialog(BaseGame game, BaseGameView gameView, DialogSequence dialogSequence, bool isInteractable = true) => StoryViewExt.ShowSpeechDialog(this, game, gameView, dialogSequence, isInteractable);
        /// <summary>
        /// The chapter story defs' form: with destroyWhenFinished the finished dialog is let go, so
        /// the next line is shown on a new one.
        /// </summary>
        public IEnumerator ShowSpeechDialog(BaseGame game, BaseGameView gameView, DialogSequence dialogSequence, bool destroyWhenFinished, bool isInteractable = true)
        {
            // This method is an iterator, so nothing runs until it is started as a coroutine or
            // iterated, the call into StoryViewExt included. Yielding the inner enumerator makes
            // Unity finish it before the next line.
            yield return StoryViewExt.ShowSpeechDialog(this, game, gameView, dialogSequence, isInteractable);
            if (destroyWhenFinished)
            {
                // This drops only the reference kept here; nothing in this method hides or
                // destroys the dialog object.
                SpeechDialog = null;
            }
        }

        public void HideSpeechDialog() => StoryViewExt.HideSpeechDialog(this);
        public UIOverlay InitializeBackground(string bundle, string prefabName) => StoryViewExt.InitializeBackground(this, bundle, prefabName);
        public IEnumerator PlayCutsceneAnimatedScreen(BaseGame game, BaseGameView gameView, string bundle, string bgName, List<StoryStateDef> animationsAndMessages, Action<int> onStepStart = null) => StoryViewExt.PlayCutsceneAnimatedScreen(this, game, gameView, bundle, bgName, animationsAndMessages, onStepStart);
        public IEnumerator PlayCutsceneScreen(BaseGame game, BaseGameView gameView, string pathToPrefab, string prefabName, float dialogDelay, DialogSequence dialog, Action<int> onStepStart = null, bool waitForHideAnimation = true) => StoryViewExt.PlayCutsceneScreen(this, game, gameView, pathToPrefab, prefabName, dialogDelay, dialog, onStepStart, waitForHideAnimation);
        public IEnumerator PlayLetterScreen(BaseGame game, BaseGameView gameView, string bundle, string bgName, string messageLocKey, string signLocKey, List<StoryStateDef> animationsAndMessages, Action<int> onStepStart = null) => StoryViewExt.PlayLetterScreen(this, game, gameView, bundle, bgName, messageLocKey, signLocKey, animationsAndMessages, onStepStart);
        public StorySkipButtonOverlay CreateCutsceneSkipBtn(Action clickCallback, bool showAboveCutscenes = false) => StoryViewExt.CreateCutsceneSkipBtn(this, clickCallback, showAboveCutscenes);
        public UIOverlay CreateCutsceneDimmer() => StoryViewExt.CreateCutsceneDimmer(this);
        public IEnumerator ShowChoiceOverlay(BaseGame game, BaseGameView gameView, StoryChoiceOverlay.StoryChoiceData data) => StoryViewExt.ShowChoiceOverlay(this, game, gameView, data);
        public StoryChoiceOverlay CreateChoiceOverlay() => StoryViewExt.CreateChoiceOverlay(this);
        /// <summary>
        /// The default timings and a null doneCallback are passed to StoryViewExt unchanged.
        /// </summary>
        public IEnumerator OpenOverlay(SkyAssetPrefab overlayPrefab, float initialDelay = 0.2f, float lockInputTime = 1.2f, float maxWaitTimeToHide = 2.0f, Action doneCallback = null) => StoryViewExt.OpenOverlay(this, overlayPrefab, initialDelay, lockInputTime, maxWaitTimeToHide, doneCallback);
    }
}
