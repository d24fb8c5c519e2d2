using Miraren.Audio;
using Miraren.UI;
using RedBlueGames.Tools.TextTyper;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A speech dialog for stories: the speaker's name and emotion, and each message typed out
    /// with the speaker's voice (UIStorySpeechDialogExt).
    /// </summary>
    public class UIStorySpeechDialog : UISpeechDialog
    {
        public TMP_Text nameText;
        public GameObject nameVisual;
        public DialogEmotionsController emotionsView;
        public TextTyper textTyper;

        public void SetName(StringParamLoc name, VoiceConfig voice) => UIStorySpeechDialogExt.SetName(this, name, voice);
        public void SetEmotion(DialogEmotions emotion) => UIStorySpeechDialogExt.SetEmotion(this, emotion);
        public new void Show(StringParamLoc[] messages) => UIStorySpeechDialogExt.Show(this, messages);
        public override void MoveToNext() => UIStorySpeechDialogExt.MoveToNext(this);
    }
}
