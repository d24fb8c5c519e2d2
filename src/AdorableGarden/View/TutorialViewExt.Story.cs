using System;
using System.Collections;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static partial class TutorialViewExt
    {
        public partial struct Placement
        {
            /// <summary>
            /// The guides' name for the hand's local offset from its target.
            /// </summary>
            public Vector2 pos
            {
                get => localPos;
                set => localPos = value;
            }

            /// <summary>
            /// The size the guide asks the hand to show at; the hand keeps its prefab's size.
            /// </summary>
            public float forceScale = 0f;
        }

        /// <summary>
        /// ShowSpeechDialog with the input locked to the dialog's own targets for as long as it
        /// shows, when isInputLockEnabled.
        /// </summary>
        public static IEnumerator ShowSpeechDialog(this TutorialView view, BaseGame game, BaseGameView gameView, DialogSequence dialogSequence, bool isInputLockEnabled, bool isInteractable = true)
        {
            if (isInputLockEnabled)
            {
                view.StartInputLock();
            }
            yield return view.ShowSpeechDialog(game, gameView, dialogSequence, isInteractable);
            if (isInputLockEnabled)
            {
                view.EndInputLock();
            }
        }

        /// <summary>
        /// The tapping hand with a guide line beside it: onBegin runs first, then the messages
        /// (placed at messagePosition when given) show while the hand waits for its tap, and the
        /// dialog hides once the hand is done.
        /// </summary>
        public static IEnumerator ShowTappingHand(this TutorialView view, BaseGame game, BaseGameView gameView, Func<MonoBehaviour> targetFunc, Placement placement,
            DialogSequence messages, UISpeechDialog.Position? messagePosition, Action onBegin)
        {
            onBegin?.Invoke();
            if (messages != null)
            {
                if (messagePosition.HasValue)
                {
                    foreach (DialogMessage message in messages.messages)
                    {
                        message.iconPos = messagePosition.Value;
                    }
                }
                view.StartCoroutine(view.ShowSpeechDialog(game, gameView, messages, false));
            }
            yield return view.ShowTappingHand(game, gameView, targetFunc, placement);
            if (messages != null)
            {
                view.SpeechDialog?.Hide();
            }
        }
    }
}
