/*
 * Shows a sequence of localized messages in a UISpeechDialog and hides the dialog once the last
 * one is passed. Show restarts a coroutine on MetaManager's view; that coroutine displays the
 * dialog, then polls CurMessageIndex every frame. MoveToNext advances the index, and moving past
 * the last message plays the hide animation before Hide clears IsDisplayed. WaitUntilHidden lets
 * other coroutines wait on that flag.
 */
using System.Collections;
using Miraren.AdorableGarden.View;
using UnityEngine;

namespace Miraren.UI
{
    public static class UISpeechDialogExt
    {
        public static void Show(UISpeechDialog dialog, StringParamLoc[] messages)
        {
            // Keeps the animator's state when the object is disabled, so the dialog does not
            // return to its default state when it is enabled again.
            dialog.anim.keepAnimatorStateOnDisable = true;

            // Only one display coroutine runs per dialog. A null or empty messages array stops the
            // old one without starting another, and IsDisplayed keeps its current value.
            if (dialog.DisplayCoroutine != null)
            {
                MetaManager.instance.view.StopCoroutine(dialog.DisplayCoroutine);
                dialog.DisplayCoroutine = null;
            }

            if (messages != null && messages.Length > 0)
            {
                dialog.DisplayCoroutine = MetaManager.instance.view.StartCoroutine(HandleShowMessages(dialog, messages));
            }
        }

        public static void Hide(UISpeechDialog dialog)
        {
            dialog.widget.Hide();
            dialog.IsDisplayed = false;
        }

        public static void SetIcon(UISpeechDialog dialog, System.Action<UIAnchor> setIconAction)
        {
            if (dialog.anchorIcon != null && setIconAction != null)
            {
                setIconAction(dialog.anchorIcon);
            }
        }

        public static void SetIconPosition(UISpeechDialog dialog, UISpeechDialog.Position iconPosition)
        {
            // The animator float is 1 for Left and 0 for any other position.
            dialog.anim.SetFloat("IsOnLeft", iconPosition == UISpeechDialog.Position.Left ? 1 : 0);
        }

        public static void SetIsInteractable(UISpeechDialog dialog, bool isInteractable)
        {
            dialog.canvasGroup.blocksRaycasts = isInteractable;
            dialog.readyToNextIcon.gameObject.SetActive(isInteractable);
            dialog.nextButton.buttonState = isInteractable ? ButtonState.NORMAL : ButtonState.DISABLED;
        }

        public static void MoveToNext(UISpeechDialog dialog)
        {
            // MoveToNext does nothing while the dialog is hidden, so no index change can build up
            // before messages are shown.
            if (dialog.IsDisplayed)
            {
                dialog.CurMessageIndex++;
            }
        }

        public static IEnumerator WaitUntilHidden(UISpeechDialog dialog)
        {
            while (dialog.IsDisplayed)
            {
                yield return null;
            }
        }

        private static IEnumerator HandleShowMessages(UISpeechDialog dialog, StringParamLoc[] messages)
        {
            dialog.widget.Display();
            dialog.IsDisplayed = true;
            dialog.MessageQueue = messages;
            dialog.CurMessageIndex = 0;
            dialog.anim.SetTrigger("Display");

            int displayIndex = -1;

            // The text is set only when the index changes, so two MoveToNext calls in one frame
            // skip a message: going from index 1 to 3, message 2 is never shown.
            while (dialog.CurMessageIndex < dialog.MessageQueue.Length)
            {
                if (displayIndex != dialog.CurMessageIndex)
                {
                    displayIndex = dialog.CurMessageIndex;
                    dialog.dialogText.SetText(messages[displayIndex], true);
                }

                yield return null;
            }

            dialog.anim.SetTrigger("Hide");
            // Hide runs only after the animator reaches a state tagged IsHidden, so IsDisplayed
            // stays true until the hide animation ends.
            yield return ViewAnimUtil.WaitForAnimStateTag(dialog.anim, "IsHidden");

            Hide(dialog);
            dialog.DisplayCoroutine = null;
        }
    }
}
