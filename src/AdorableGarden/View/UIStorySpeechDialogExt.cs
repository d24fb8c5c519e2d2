/*
 * Drives a story speech dialog. Show starts a coroutine on the meta view that steps through the
 * messages, typing each one with a typewriter when one exists, then plays the hide animation and
 * hides the dialog once the index passes the last message. MoveToNext is the input side: it
 * finishes the current typing or advances the index that the coroutine polls every frame. A new
 * Show stops any running display first, so only one coroutine drives a dialog.
 */
using Miraren.Audio;
using Miraren.UI;
using System.Collections;

namespace Miraren.AdorableGarden.View
{

public static class UIStorySpeechDialogExt
{

    /// <summary>
    /// Static and shared by every dialog: the most recent SetName decides the voice, and it is
    /// reset before each message.
    /// </summary>
    private static VoiceConfig currentVoiceConfig_ = VoiceConfig.Default;
    private const float PRINT_DELAY = 0.02f;


    public static void SetName(this UIStorySpeechDialog dialog, StringParamLoc name, VoiceConfig voice)
    {
        // The name visual is shown only for a non-null, non-empty name.
        dialog.nameVisual?.SetActive(name != null && name != "");
        dialog.nameText?.SetText(name);
        currentVoiceConfig_ = voice;
    }

    public static void SetEmotion(this UIStorySpeechDialog dialog, DialogEmotions emotion)
    {
        dialog.emotionsView?.Play(emotion);
    }

    public static void Show(this UIStorySpeechDialog dialog, StringParamLoc[] messages)
    {
        // Keeps the Animator's state if the dialog's object is disabled.
        dialog.anim.keepAnimatorStateOnDisable = true;

        // The stopped coroutine never reaches its hide steps. Its listener is removed here so that
        // the new run doesn't add a second one.
        if (dialog.DisplayCoroutine != null)
        {
            MetaManager.instance.view.StopCoroutine(dialog.DisplayCoroutine);
            dialog.DisplayCoroutine = null;
            dialog.textTyper?.CharacterPrinted.RemoveListener(VocalisePlayer.OnCharacterPrinted);
        }

        // With null or empty messages the call only stops the current display.
        if (messages != null && messages.Length != 0)
        {
            dialog.DisplayCoroutine =
                  MetaManager.instance.view.StartCoroutine(HandleShowMessages(dialog, messages));
        }
    }

    /// <summary>
    /// Does nothing while the dialog is not displayed. While text is still typing, the first call
    /// completes the text; only a later call advances.
    /// </summary>
    public static void MoveToNext(this UIStorySpeechDialog dialog)
    {
        if (!dialog.IsDisplayed)
        {
            return;
        }
        else if (dialog.textTyper != null && dialog.textTyper.IsTyping)
        {
            // Skip to the end.
            dialog.textTyper.Skip();
            VocalisePlayerExt.Stop();
            dialog.readyToNextIcon?.SetActive(true);
        }
        else
        {
            ++dialog.CurMessageIndex;
        }
    }

    private static IEnumerator HandleShowMessages(UIStorySpeechDialog dialog, StringParamLoc[] messages)
    {
        dialog.widget.Display();
        dialog.IsDisplayed = true;
        dialog.MessageQueue = messages;
        dialog.CurMessageIndex = 0;
        dialog.anim.SetTrigger("Display");

        if (dialog.textTyper != null)
        {
            dialog.textTyper.CharacterPrinted.AddListener(VocalisePlayer.OnCharacterPrinted);
        }

        // Starting at -1 makes the first message display at once. After that, a message is shown
        // again only when the index changes.
        int displayIndex = -1;
        // The condition is re-checked every frame. For example, with 3 messages, MoveToNext moving
        // the index to 3 ends the loop on the next frame.
        while (dialog.CurMessageIndex < dialog.MessageQueue.Length)
        {
            if (displayIndex != dialog.CurMessageIndex)
            {
                displayIndex = dialog.CurMessageIndex;
                string curMessage = messages[displayIndex];

                // Display the message.
                if (dialog.textTyper != null)
                {
                    dialog.readyToNextIcon?.SetActive(false);
                    currentVoiceConfig_.Reset();
                    dialog.textTyper.TypeText(curMessage, PRINT_DELAY);
                }
                else
                {
                    dialog.dialogText.SetText(curMessage);
                }
            }

            // The ready icon turns on once typing finishes by itself.
            if (dialog.textTyper != null && !dialog.textTyper.IsTyping)
            {
                dialog.readyToNextIcon?.SetActive(true);
            }

            yield return null;
        }

        if (dialog.textTyper != null)
        {
            dialog.textTyper.CharacterPrinted.RemoveListener(VocalisePlayer.OnCharacterPrinted);

        }
        VocalisePlayerExt.Stop();

        dialog.anim.SetTrigger("Hide");
        // Hide is called only after the animator reaches a state tagged IsHidden.
        yield return ViewAnimUtil.WaitForAnimStateTag(dialog.anim, "IsHidden");

        dialog.Hide();

        // Cleared so that a later Show does not try to stop a coroutine that has already finished.
        dialog.DisplayCoroutine = null;
    }
}
}
