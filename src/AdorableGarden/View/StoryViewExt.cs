/*
 * Drives story presentation on top of a StoryView: it shows speech dialogs page by page, plays
 * cutscene and letter screens built from overlay prefabs, and creates skip-button, dimmer and
 * choice overlays. The coroutine methods yield until a dialog is hidden, a timed pause passes or
 * the player taps. The cutscene methods open a background overlay through InitializeBackground and
 * feed each step through ShowSpeechDialog as its own one-message sequence, with an optional
 * per-step callback, before requesting the overlay to close. Input targets and input locks on the
 * tutorial view are adjusted around dialogs and overlay openings.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Audio;
using Miraren.UI;
using Miraren.Util;
using Miraren.View;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    public static class StoryViewExt
    {
        /// <summary>
        /// Coroutine that shows each message of the sequence in turn on the view's shared speech
        /// dialog and waits for it to hide before moving on. When isInteractable is true, the next
        /// button is registered as a tutorial input target; otherwise it is removed.
        /// </summary>
        public static IEnumerator ShowSpeechDialog(this StoryView view, BaseGame game, BaseGameView gameView, DialogSequence dialogSequence, bool isInteractable = true)
        {

            TutorialView tutorialView;
            tutorialView = MetaManager.instance.view.GetSubView<TutorialSubView>().TutorialView;

            // speechdialog does not exist, or belongs to parent that was not unloaded
            if (view.SpeechDialog != null && view.SpeechDialog.transform.parent != view.anchorStorySpeechDialog)
            {
                // A dialog found under another parent is discarded, so the dialog used below
                // always sits under anchorStorySpeechDialog.
                view.SpeechDialog.Unload();
                view.SpeechDialog = null;
            }

            // speechdialog does not exist
            if (view.SpeechDialog == null)
            {
                view.SpeechDialog = view.anchorStorySpeechDialog.AddOrGetChild<UISpeechDialog>();
            }

            if (isInteractable)
            {
                tutorialView.AddInputTarget(view.SpeechDialog.nextButton);
            }
            else
            {
                tutorialView.RemoveInputTarget(view.SpeechDialog.nextButton);
            }

            foreach (DialogMessage message in dialogSequence.messages)
            {
                // These are set before the message's icon action is handed to SetIcon, because the
                // action reads them when it runs.
                message.game = game;
                message.gameView = gameView;

                view.SpeechDialog.SetIcon(message.setIconAction);
                view.SpeechDialog.SetIconPosition(message.iconPos);
                view.SpeechDialog.SetIsInteractable(isInteractable);
                UIStorySpeechDialog storyDialog = view.SpeechDialog as UIStorySpeechDialog;
                StoryDialogMessage storyMessage = message as StoryDialogMessage;

                // Name and voice apply only when the dialog is a UIStorySpeechDialog and the
                // message is a StoryDialogMessage; a plain message skips this step.
                if (storyDialog != null && storyMessage != null)
                {
                    storyDialog.SetName(storyMessage.name, storyMessage.voice);
                }

                view.SpeechDialog.Show(message.messages);

                // The emotion is applied after Show, while the name is applied before it.
                if (storyDialog != null && storyMessage != null)
                {
                    storyDialog.SetEmotion(storyMessage.emotion);
                }

                yield return view.SpeechDialog.WaitUntilHidden();
                view.SpeechDialog.Unload();

            }

            // This also runs for an empty sequence, in which case the loop body never executes.
            tutorialView.RemoveInputTarget(view.SpeechDialog.nextButton);
            yield return null;
        }

        public static void HideSpeechDialog(this StoryView view)
        {
            // Does nothing when no dialog has been created yet.
            view.SpeechDialog?.Hide();
        }

        /// <summary>
        /// Creates a UIOverlay from the resources prefab named by bundle and prefabName, opens it
        /// at once and returns it so the caller can close it later.
        /// </summary>
        public static UIOverlay InitializeBackground(this StoryView view, string bundle, string prefabName)
        {
            var cutscenePrefab = new SkyAssetPrefab(AssetLoadType.RESOURCES, bundle, prefabName);
            OverlaySubView overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            var cutscene = overlaySubView.Create<UIOverlay>(cutscenePrefab);
            overlaySubView.Open(cutscene);
            return cutscene;
        }

        /// <summary>
        /// Opens the background, waits dialogDelay seconds, then shows each message as its own
        /// sequence so that onStepStart receives the index first; for example, three messages call
        /// it with 0, 1 and 2. When waitForHideAnimation is set and the overlay has an Animator in
        /// its children, the Hide trigger fires and the coroutine waits 1.2 seconds before
        /// requesting close.
        /// </summary>
        public static IEnumerator PlayCutsceneScreen(this StoryView view, BaseGame game, BaseGameView gameView, string bundle, string bgName, float dialogDelay, DialogSequence dialog, Action<int> onStepStart = null, bool waitForHideAnimation = true)
        {
            var cutscene = InitializeBackground(view, bundle, bgName);


            yield return new WaitForSeconds(dialogDelay);

            for (var i = 0; i < dialog.messages.Length; i++)
            {
                onStepStart?.Invoke(i);
                // Because each message is wrapped on its own, the next-button input target is
                // added and then removed for every message.
                yield return view.ShowSpeechDialog(game, gameView, new DialogSequence(dialog.messages[i]));
            }

            if (waitForHideAnimation)
            {
                Animator animator = cutscene.GetComponentInChildren<Animator>();
                if (animator != null)
                {
                    animator.SetTrigger("Hide");
                    yield return new WaitForSeconds(1.2f);
                }
            }

            cutscene?.RequestClose();
            
        }

        /// <summary>
        /// For each step, plays the named animator state and waits its pause, then either shows the
        /// step's dialog or, when it has none, waits for a tap. Any step that names an animation
        /// needs an Animator somewhere in the background prefab's children.
        /// </summary>
        public static IEnumerator PlayCutsceneAnimatedScreen(this StoryView view, BaseGame game, BaseGameView gameView, string bundle, string bgName, List<StoryStateDef> animationsAndMessages, Action<int> onStepStart = null)
        {
            var cutscene = StoryViewExt.InitializeBackground(view, bundle, bgName);
            Animator animator = cutscene.GetComponentInChildren<Animator>();
            for (var i = 0; i < animationsAndMessages.Count; i++)
            {
                var state = animationsAndMessages[i];
                onStepStart?.Invoke(i);
                if (state.animation != null)
                {
                    animator.Play(state.animation);
                    yield return new WaitForSeconds(state.pause);
                }

                if(state.dialog != null)
                {
                    yield return view.ShowSpeechDialog(game, gameView, new DialogSequence(state.dialog));
                }
                else
                {
                    // A touch counts on every frame a finger is down, but the mouse counts only on
                    // the frame its left button is pressed.
                    yield return new WaitUntil(() =>
                    {
                        return Input.touchCount > 0 || Input.GetMouseButtonDown(0);
                    });
                }
            }

            cutscene.RequestClose();

        }

        /// <summary>
        /// Runs the same step loop as PlayCutsceneAnimatedScreen, but first fills the overlay's
        /// MainText and SubText objects, found through its ObjectData, with localized message and
        /// signature text. Missing data or text components are skipped. Steps that open the letter
        /// also play a paper sound.
        /// </summary>
        public static IEnumerator PlayLetterScreen(this StoryView view, BaseGame game, BaseGameView gameView, string bundle, string bgName, string messageLocKey, string signLocKey, List<StoryStateDef> animationsAndMessages, Action<int> onStepStart = null)
        {
            var cutscene = StoryViewExt.InitializeBackground(view, bundle, bgName);

            ObjectData cutsceneOD = cutscene.gameObject.GetComponent<ObjectData>();
            GameObject messageTextObj = cutsceneOD?.GetData("MainText");
            GameObject signTextObj = cutsceneOD?.GetData("SubText");

            messageTextObj?.GetComponent<TMP_Text>()?.SetText(new StringParamLoc(messageLocKey));
            signTextObj?.GetComponent<TMP_Text>()?.SetText(new StringParamLoc(signLocKey));

            Animator animator = cutscene.GetComponentInChildren<Animator>();

            for (var i = 0; i < animationsAndMessages.Count; i++)
            {
                var state = animationsAndMessages[i];
                onStepStart?.Invoke(i);
                if (state.animation != null)
                {
                    if(state.animation == "LetterOverlay_Open")
                    {
                        AudioUtil.PlaySound("SFX_Paper");
                    }
                    animator.Play(state.animation);              
                    yield return new WaitForSeconds(state.pause);
                }

                if (state.dialog != null)
                {
                    yield return view.ShowSpeechDialog(game, gameView, new DialogSequence(state.dialog));
                }
                else
                {
                    yield return new WaitUntil(() =>
                    {
                        return Input.touchCount > 0 || Input.GetMouseButtonDown(0);
                    });
                }
            }

            cutscene.RequestClose();

        }

        /// <summary>
        /// create skip button, optionally shown above cutscenes and animations
        /// </summary>
        public static StorySkipButtonOverlay CreateCutsceneSkipBtn(this StoryView view, Action clickCallback, bool showAboveCutscenes = false)
        {            
            var skipButtonPrefab = new SkyAssetPrefab(AssetLoadType.RESOURCES, "meta/story/prefabs", "CutsceneSkipButtonOverlay");
            OverlaySubView overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            var skipOverlay = overlaySubView.Create<StorySkipButtonOverlay>(skipButtonPrefab);

            if (showAboveCutscenes)
            {
                // The critical open path is used when the button has to appear above cutscenes.
                overlaySubView.OpenCritical(skipOverlay);
            }
            else
            {
                overlaySubView.Open(skipOverlay);
            }

            // The click callback is attached only after the overlay has been opened.
            skipOverlay.Initialize(clickCallback);            
            return skipOverlay;

        }

        /// <summary>
        /// Creates and opens a dimmer overlay from the story prefab folder and returns it; nothing
        /// here closes it, so the caller has to.
        /// </summary>
        public static UIOverlay CreateCutsceneDimmer(this StoryView view)
        {
            var dimmerOverlayPrefab = new SkyAssetPrefab(AssetLoadType.RESOURCES, "meta/story/prefabs", "CutsceneDimmerOverlay");
            OverlaySubView overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            var skipOverlay = overlaySubView.Create<UIOverlay>(dimmerOverlayPrefab);    
            overlaySubView.Open(skipOverlay);
            return skipOverlay;

        }


        /// <summary>
        /// Opens a new choice overlay and hands it, with the data, to ShowAndWaitForResult,
        /// yielding until that coroutine finishes.
        /// </summary>
        public static IEnumerator ShowChoiceOverlay(this StoryView view, BaseGame game, BaseGameView gameView, StoryChoiceOverlay.StoryChoiceData data)
        {
            var choiceOverlay = CreateChoiceOverlay(view);
            yield return StoryChoiceOverlayExt.ShowAndWaitForResult(game, gameView, choiceOverlay, data);
        }

        public static StoryChoiceOverlay CreateChoiceOverlay(this StoryView view)
        {
            var choiceOverlayPrefab = new SkyAssetPrefab(AssetLoadType.RESOURCES, "meta/story/prefabs", "StoryChoiceDialog");
            OverlaySubView overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            var choiceOverlay = overlaySubView.Create<StoryChoiceOverlay>(choiceOverlayPrefab);
            overlaySubView.Open(choiceOverlay);
            return choiceOverlay;
        }


        /// <summary>
        /// Locks input, creates the overlay, waits initialDelay, opens it, and unlocks input after
        /// lockInputTime. It then gives the overlay up to maxWaitTimeToHide seconds of real time to
        /// close itself before hiding or closing it, restores any lock that existed on entry, and
        /// finally calls doneCallback. With the defaults, input stays locked for 1.4 s, and the
        /// overlay is dismissed at most 2.0 s later.
        /// </summary>
        public static IEnumerator OpenOverlay(this StoryView view, SkyAssetPrefab overlayPrefab, float initialDelay = 0.2f, float lockInputTime = 1.2f, float maxWaitTimeToHide = 2.0f, Action doneCallback = null)
        {
            TutorialView tutorialView = MetaManager.instance.view.GetSubView<TutorialSubView>().TutorialView;

            // IMPORTANT!!! KEEP THE RACE INPUT LOCK

            // specific input tweaks to try avoid race conditions / inputs during lock out
            bool isOriginalInputLocked = tutorialView.IsInputLocked();

            tutorialView.StartInputLock(); // lock input first

            OverlaySubView overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            var overlay = overlaySubView.Create<UIOverlay>(overlayPrefab);


            yield return new WaitForSeconds(initialDelay); // optional brief delay before opening this overlay

            overlaySubView.Open(overlay);

            yield return new WaitForSeconds(lockInputTime);
            tutorialView.EndInputLock();


            // specify max wait time to hide overlay
            float maxWaitTillTime = Time.realtimeSinceStartup + maxWaitTimeToHide;
            if(overlay?.IsOpen == true)
            {
                while (overlay?.IsOpen == true && Time.realtimeSinceStartup < maxWaitTillTime)
                {
                    yield return null;
                }
            }


            // hide / fade / close the overlay
            if (overlay?.IsOpen == true)
            {
                var animator = overlay.GetComponent<Animator>();
                // Only the Animator on the overlay's own object is checked, and only a Hide
                // trigger parameter makes it the route for dismissal; otherwise the overlay is
                // closed directly.
                if (animator != null && animator.HasParameter("Hide", AnimatorControllerParameterType.Trigger))
                {
                    animator.SetTrigger("Hide");
                }
                else
                {
                    overlay.RequestClose();
                }
            }


            // bring back original input locked state
            if (isOriginalInputLocked)
            {
                // EndInputLock above ran unconditionally, so a lock that was held on entry has to
                // be taken again here.
                tutorialView.StartInputLock();
            }

            if (doneCallback != null)
            {
                doneCallback();
            }
        }

    }
}
