/*
 * Holds the data for a run of speech-dialog pages. A sequence wraps an array of messages, and each
 * message carries its localized lines, an icon position and a deferred action that renders a unit
 * into the dialog's icon anchor. Story messages add a speaker name, an emotion and a voice. The
 * constructors leave the game and view fields unset, so they must be filled in before the icon
 * action runs; ShowSpeechDialog does this for each message.
 */
using Miraren.Audio;
using Miraren.UI;
using System;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class DialogSequence
    {
        public DialogMessage[] messages;

        public DialogSequence(params DialogMessage[] messages)
        {
            this.messages = messages;
        }
    }

    public class DialogMessage
    {
        public BaseGame game;
        public BaseGameView gameView;
        public StringParamLoc[] messages;
        public UISpeechDialog.Position iconPos;
        public Action<UIAnchor> setIconAction;

        public DialogMessage(string unitTemplateId, UISpeechDialog.Position iconPos, params StringParamLoc[] messages)
        {
            this.messages = messages;
            this.iconPos = iconPos;
            // The lambda captures unitTemplateId but reads the game and gameView fields only when
            // it is invoked, so it uses values assigned after construction.
            this.setIconAction = (UIAnchor anchorIcon) => { RenderObjectToUIUtil.RenderUnit(game, gameView, anchorIcon, unitTemplateId); };
        }
    }

    public partial class StoryDialogMessage : DialogMessage
    {
        public StringParamLoc name;
        public DialogEmotions emotion;
        public VoiceConfig voice;

        public StoryDialogMessage(string unitTemplateId, string name, DialogEmotions emotion, VoiceConfig voice,  UISpeechDialog.Position iconPos, params StringParamLoc[] messages) : base(unitTemplateId, iconPos, messages)
        {
            this.name = name;
            this.emotion = emotion;
            this.voice = voice;
        }
    }
}
